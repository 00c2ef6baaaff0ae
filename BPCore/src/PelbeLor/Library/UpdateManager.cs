/*
 * A singleton whose lifecycle overrides and scene-loaded handler have empty bodies, so calling
 * them changes nothing.
 */
namespace PelbeLor.Library
{
    /// <summary>
    /// Receives SceneManager's scene-loaded event.
    /// </summary>
    public class UpdateManager : TMonoSingleton<UpdateManager>
    {
        public override void Initialize()
        {
        }

        public override void Destroy()
        {
        }

        public void OnSceneLoaded(SceneType sceneType)
        {
        }
    }
}
