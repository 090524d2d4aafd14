/*
 * Shows a localized caption formatted with the current level number, taken from the scene name.
 * The caption fades in when enabled, stays for five seconds, then fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplayText : MonoBehaviour {

    public Text text;
    private float timer;
    private float currentAlpha;
    private float refVel;
    private float displayTime = 5f;
    private float targetAlpha = 1f;

    void Start() {
        // Scene "level_3" gives 3 + 1 = 4 as the format argument. Any scene name that is not
        // "level_" plus an integer makes int.Parse throw.
        this.text.text = string.Format(FindObjectOfType<UniMulti>().getString("sss9hwwpsdjrz73uugoisfr0uvd01otb"),int.Parse(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Replace("level_",string.Empty))+1);
    }


    void OnEnable() {
        text.color = new Color(1f,1f,1f,0f);
        timer = 0f;
        currentAlpha = 0f;
        targetAlpha = 1f;
    }

    void Update() {
        // Once displayTime passes, the target drops to 0, so the text fades out with SmoothDamp's
        // 0.8 s smoothing.
        if (timer>=displayTime) {
            targetAlpha = 0f;
        }
        currentAlpha = Mathf.SmoothDamp(currentAlpha,targetAlpha,ref refVel,0.8f);
        timer += Time.deltaTime;
        text.color = new Color(1f,1f,1f,currentAlpha);
    }
}
