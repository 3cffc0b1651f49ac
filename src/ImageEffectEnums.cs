/// <summary>
/// Serializable enums name the option sets for image effects: colour-correction and tweak modes,
/// depth-of-field quality and resolution, lens-flare style and sun-shaft resolution.
/// </summary>
[System.Serializable]
public enum ColorCorrectionMode
{
    Simple = 0,
    Advanced = 1
}

[System.Serializable]
public enum DofQualitySetting
{
    Low = 0,
    Medium = 1,
    High = 2
}

[System.Serializable]
public enum DofResolutionSetting
{
    Low = 0,
    Normal = 1,
    High = 2
}

[System.Serializable]
public enum LensflareStyle
{
    Ghosting = 0,
    Hollywood = 1,
    Combined = 2
}

[System.Serializable]
public enum SunShaftsResolution
{
    Low = 0,
    Normal = 1,
    High = 2
}

[System.Serializable]
public enum TweakMode
{
    Simple = 0,
    Advanced = 1
}
