/*
 * Starts the game in skill-editor mode on Awake: the console is turned off, resources are marked
 * as loaded, the editor flag is set, the object is kept across scenes and the loading scene opens.
 * Init then sets up camera data and switches to the huaguoshan scene with the loading bar hidden.
 */
using UnityEngine;

public class SkillEditorStart : MonoBehaviour
{
    void Awake()
    {
        GameApp.Instance().SetttingGameConsole(false);

        GameApp.Instance().ResLoadEnd = true;
        GameApp.Instance().OpenSkillEditor = true;
        DontDestroyOnLoad(gameObject);  //该对象跨场景
        GameApp.Instance().OpenLoadingScene();
    }

    public void Init()
    {
		CameraManager cm = GameApp.GetCameraManager();

        cm.dataInit();
        DontDestroyOnLoad(gameObject);

            GameApp.GetScenesManager().ChangeScene("huaguoshan", true);

            GameApp.GetScenesManager().GetLoadingScene().ShowLoadingBar(false, "0%");
    }
}
