/*
 * Material name strings kept in public static fields that are not readonly.
 */
using UnityEngine;

namespace syvelin.Unity {
    public class TypeOfMaterial {
        public static string Sprite_Default = "Sprite";
        public static string Sprite_Mask = "Sprites/Mask";
    }
}
