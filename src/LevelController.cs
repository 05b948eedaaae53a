/*
 * At scene start, lights the scene for the current level's DayNightTime, using the main camera and
 * the first Light found.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    public Color dayLightColor;
    public Color nightLightColor;
    public Color nightFogColor;
    public Color nightAmbientColor;
    public bool modifyScene = true;

    private Camera gameCamera;
    private Light gameLight;

    void Start()
    {
        gameCamera = Camera.main;
        gameLight = GameObject.FindObjectOfType<Light>();

        var level = LevelManager.Instance.GetCurrentLevel();

        switch (level.dayTime)
        {
            case DayNightTime.Day:
                // Day settings apply only when modifyScene is set, while the Night settings below
                // apply regardless of it.
                if (modifyScene)
                {
                    gameLight.intensity = 1f;
                    gameLight.color = dayLightColor;
                }
                break;
            case DayNightTime.Night:
                gameLight.intensity = 0.5f;
                gameLight.color = nightLightColor;
                RenderSettings.fogColor = nightFogColor;
                RenderSettings.ambientLight = nightAmbientColor;
                break;
        }
        // Runs for every day time, so the camera clears to the fog color, whether Night set it or
        // the scene settings left it.
        gameCamera.backgroundColor = RenderSettings.fogColor;
    }
}
