/*
 * Asset holding the list of spell school configs that SpellRegistryHelper searches.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellSchoolRegistry : ScriptableObject
{
    public List<SpellSchoolUpgradeConfig> schools;
}
