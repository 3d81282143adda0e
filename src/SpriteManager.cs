/*
 * Loads three sets of icon sprites from Resources once in Awake and returns one by index and kind.
 * GetSprite returns null for a negative index, or for one past the end of the chosen set, instead
 * of throwing.
 */
using UnityEngine;

[System.Serializable]
public enum IconType { Monster, Upgrade, Misc };

public class SpriteManager : MonoBehaviour{

    Sprite[] spriteMonsters;
    Sprite[] spriteUpgrades;
    Sprite[] spriteMisc;

    void Awake(){
        spriteMonsters = Resources.LoadAll<Sprite>("Sprites/monster_icons");
        spriteUpgrades = Resources.LoadAll<Sprite>("Sprites/upgrade_icons");
        spriteMisc = Resources.LoadAll<Sprite>("Sprites/Misc");
    }

    public Sprite GetSprite(int id, IconType iconType){
        if (id < 0) return null;

        if(iconType == IconType.Monster && id < spriteMonsters.Length)
            return spriteMonsters[id];
        
        if(iconType == IconType.Upgrade && id < spriteUpgrades.Length)
            return spriteUpgrades[id];

        if(iconType == IconType.Misc && id < spriteMisc.Length)
            return spriteMisc[id];

        return null;
    }
}
