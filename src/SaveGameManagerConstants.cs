/*
 * Slot count and current save format number read by SaveManager.
 */
using UnityEngine;

public class SaveGameManagerConstants {
    public const int saveSlots = 1;
    public const int saveVersionNumber = 1;
}
