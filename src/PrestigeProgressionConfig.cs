/*
 * Asset data for prestige: the unlock level, timer and notification names, a duration in hours and
 * the list of power configs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrestigeProgression", menuName = "Upgrades/PrestigeProgression", order = 1)]
public class PrestigeProgressionConfig : ScriptableObject
{
    public string timer_name;
    public string scheduled_notification_name;
    public int timeDurationHours;
    public int levelRequired;
    public List<PrestigePowerConfig> configs;
}
