/*
 * Player contract with attack type, weapon Transform, life flag and damage query; strength and
 * magic modifiers can be written but not read.
 */
using UnityEngine;

public interface IPlayer {
  kAttackType attackType { get; set; }
  Transform weaponSlot { get; set; }

  float strengthModifier { set; }
  float magicModifier { set; }

  bool isAlive { get; set; }

  float GetDamage();
}
