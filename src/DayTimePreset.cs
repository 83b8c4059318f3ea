/*
 * Asset holding one time-of-day look: a skybox material plus colour and intensity for the main,
 * rim and truck rim lights.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Day Time Presets/New Preset")]
public class DayTimePreset : ScriptableObject
{
    public Material skybox;
    public Color lightMainColor;
    public float lightMainIntensity;
    public Color lightRimColor;
    public float lightRimIntensity;
    public Color lightRimTrucksColor;
    public float lightRimTrucksIntensity;
}
