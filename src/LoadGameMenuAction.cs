/// <summary>
/// Chooses the level to start from the current save's flags: Hub once NATURE_DRAUGR_RUNE is set,
/// otherwise the intro video transition if neither intro flag is set, else Nature_Draugr.
/// </summary>
public class LoadGameMenuAction : BaseMenuAction
{
    public override void Activate()
    {
        if (!SaveManager.GetInstance().currentSaveGame.HasFlag(JotunFlag.NATURE_DRAUGR_RUNE))
        {
            // Either intro flag alone is enough to skip the video.
            if (!SaveManager.GetInstance().currentSaveGame.HasFlag(JotunFlag.INTRO_VIDEO_DONE)
                && !SaveManager.GetInstance().currentSaveGame.HasFlag(JotunFlag.INTRO_DONE))
            {
                LevelLoader.GetInstance().CleanLoadLevel("Intro_VideoTransition", string.Empty);
            }
            else
            {
                LevelLoader.GetInstance().CleanLoadLevel("Nature_Draugr", string.Empty);
            }
        }
        else
        {
            LevelLoader.GetInstance().CleanLoadLevel("Hub", string.Empty);
        }
    }
}
