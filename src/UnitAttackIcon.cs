/*
 * Puts the sprite and the localized name for one attack type code onto whichever of the two
 * widgets is assigned.
 */
using UnityEngine;

public class UnitAttackIcon : MonoBehaviour {
  [SerializeField]
  private UISprite _icon;
  [SerializeField]
  private UILabel _typeName;

  public void Setting(int attackType) {
    if (_icon != null) _icon.spriteName = GameUIDefine.AttackTypeIconSpriteKey(attackType);
    if (_typeName != null) _typeName.text = GameWord.GetAttackTypeName(attackType);
  }
}
