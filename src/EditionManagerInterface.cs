/*
 * Holds two process-wide flags, the unlocked edition (true by default) and IAP availability (false
 * by default), which are set through static setters and read through static getters.
 */
using UnityEngine;

public class EditionManagerInterface : MonoBehaviour
{
	private static bool _isUnlockedEdition = true;
	public static bool isUnlocked { get { return _isUnlockedEdition; } }
	
	private static bool _isIapInitialized = false;
	public static bool isIapInitialized { get { return _isIapInitialized; } }

	public static void SetUnlocked(bool isSetUnlocked)
	{
		_isUnlockedEdition = isSetUnlocked;
	}
	
	public static void SetIapAvailable(bool isSetAvailable)
	{
		_isIapInitialized = isSetAvailable;
	}
}
