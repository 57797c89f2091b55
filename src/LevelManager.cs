/*
 * Applies per-level scene setup. LevelSetup reads the level index saved in PlayerPrefs under
 * "Level" and switches on that level's object from LevelDetail. It then sets a skybox, an ambient
 * lighting mode with its colours, and a directional light colour for that level. Awake publishes
 * the instance through a static field so other code can call LevelSetup, so Awake must run before
 * that field is used.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; if several LevelManager objects exist, the one whose Awake runs last is kept.
    /// </summary>
    public static LevelManager LMinstance;
    /// <summary>
    /// Indexed directly by the saved level number, so it needs an entry for every level index that
    /// can be stored.
    /// </summary>
    public LevelProperty[] LevelDetail;
    /// <summary>
    /// Skyboxes are shared between levels: index 1 serves levels 1 and 5, index 3 serves levels 3,
    /// 6 and 8, and index 5 serves levels 7 and 9, so at least six entries are needed.
    /// </summary>
    public Material[] Sky;
    public GameObject Directional_Light;
    /// <summary>
    /// Directional light colours chosen per level; indices 0 to 3 are used, so at least four
    /// entries are needed.
    /// </summary>
    public Color[] C;

    // Use this for initialization
    private void Awake()
    {
        LMinstance = this;
    }

    public void LevelSetup()
    {

        // A missing "Level" key reads as 0, so level 0 is the default. An index outside
        // LevelDetail throws here, before any lighting is changed.
        LevelDetail[PlayerPrefs.GetInt("Level")].Level.SetActive(true);

        // Levels 0 to 2 use trilight ambient with separate sky, equator and ground colours, while
        // levels 3 to 9 use flat ambient with one colour. Any other index keeps its level object
        // active but leaves the skybox and lighting as they were.
        if (PlayerPrefs.GetInt("Level") == 0)
        {
            RenderSettings.skybox = Sky[0];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;

            RenderSettings.ambientEquatorColor = new Color(0.8161765f, 0.7274401f, 0.6276116f, 1.0f);
            RenderSettings.ambientGroundColor = new Color(0.6834976f, 0.8308824f, 0.3753296f, 1.0f);
            RenderSettings.ambientSkyColor = new Color(0.4851674f, 0.6320118f, 0.6544118f, 1.0f);

            // The light object must carry a Light component; every branch looks it up again.
            Directional_Light.GetComponent<Light>().color = C[0];
        }
        else if (PlayerPrefs.GetInt("Level") == 1)
        {
            RenderSettings.skybox = Sky[1];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;

            RenderSettings.ambientEquatorColor = new Color(0.8308824f, 0.7957949f, 0.5300456f, 1.0f);
            RenderSettings.ambientGroundColor = new Color(0.6691177f, 0.5836457f, 0.1407455f, 1.0f);
            RenderSettings.ambientSkyColor = new Color(0.875f, 0.6549633f, 0.3590517f, 1.0f);

            Directional_Light.GetComponent<Light>().color = C[0];
        }
        else if (PlayerPrefs.GetInt("Level") == 2)
        {
            RenderSettings.skybox = Sky[2];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;

            RenderSettings.ambientEquatorColor = new Color(0.8455882f, 0.7282264f, 0.4986055f, 1.0f);
            RenderSettings.ambientGroundColor = new Color(0.2598884f, 0.6029412f, 0.2851129f, 1.0f);
            RenderSettings.ambientSkyColor = new Color(0.4457911f, 0.6443115f, 0.8676471f, 1.0f);

            Directional_Light.GetComponent<Light>().color = C[1];
        }
        else if (PlayerPrefs.GetInt("Level") == 3)
        {
            RenderSettings.skybox = Sky[3];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;

            // Levels 3 to 6 all use this same flat ambient colour and differ only in skybox and
            // light colour.
            RenderSettings.ambientLight = new Color(0.8529412f, 0.7449827f, 0.6083477f, 1.0f);

            Directional_Light.GetComponent<Light>().color = C[2];
        }
        else if (PlayerPrefs.GetInt("Level") == 4)
        {
            RenderSettings.skybox = Sky[4];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = new Color(0.8529412f, 0.7449827f, 0.6083477f, 1.0f);
            Directional_Light.GetComponent<Light>().color = C[3];
        }
        else if (PlayerPrefs.GetInt("Level") == 5)
        {
            RenderSettings.skybox = Sky[1];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = new Color(0.8529412f, 0.7449827f, 0.6083477f, 1.0f);
            Directional_Light.GetComponent<Light>().color = C[3];
        }
        else if (PlayerPrefs.GetInt("Level") == 6)
        {
            RenderSettings.skybox = Sky[3];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = new Color(0.8529412f, 0.7449827f, 0.6083477f, 1.0f);
            Directional_Light.GetComponent<Light>().color = C[2];
        }
        else if (PlayerPrefs.GetInt("Level") == 7)
        {
            RenderSettings.skybox = Sky[5];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;

            RenderSettings.ambientLight = new Color(0.6989619f, 0.7206777f, 0.9411765f, 1.0f);

            Directional_Light.GetComponent<Light>().color = C[0];
        }
        else if (PlayerPrefs.GetInt("Level") == 8)
        {
            RenderSettings.skybox = Sky[3];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            // Levels 8 and 9 use ambient values with equal red, green and blue components.
            RenderSettings.ambientLight = new Color(0.4485294f, 0.4485294f, 0.4485294f, 1.0f);
            Directional_Light.GetComponent<Light>().color = C[0];
        }
        else if (PlayerPrefs.GetInt("Level") == 9)
        {
            RenderSettings.skybox = Sky[5];
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = new Color(0.1911765f, 0.1911765f, 0.1911765f, 1.0f);
            Directional_Light.GetComponent<Light>().color = C[0];
        }

    }
}
