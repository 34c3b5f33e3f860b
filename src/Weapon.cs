/*
 * Marks an Item as a weapon, which Inventory equips if its weapon box is empty.
 */
using UnityEngine;

public class Weapon : Item
{
}
