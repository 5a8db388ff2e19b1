/// <summary>
/// The sounds; each plays the clip of its name under Resources/Sounds.
/// </summary>
public class SoundType
{
    public enum FXSoundType
    {
        FX_IG_BOSS2_START_MOVE,
        FX_IG_RECOVER_KO,
        FX_IG_PNJ_GAMEOVER,
    };
}
