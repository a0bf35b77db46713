using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuButtons : MonoBehaviour
{
    /// <summary>
    /// OnGUI can run more than once per frame, so this whole layout is rebuilt on every call.
    /// </summary>
    void OnGUI()
    {
        GUI.backgroundColor = Color.green;//Set button colors
        GUIStyle sty = new GUIStyle();//Set custom label style
        sty.fontSize = 32;
        sty.normal.textColor = Color.white;

        //I used Horizontal and Vertical Layout to visually align the buttons.
        //If unity updates or deprecates these functions, refer to their manual.
        //https://docs.unity3d.com/ScriptReference/GUILayout.BeginHorizontal.html

        GUILayout.BeginHorizontal();//New Horizontal alignment
        // The left margin is 3.5% of the screen width, about 67 pixels on a 1920-wide screen.
        GUILayout.Space(Screen.width * .035f);//Somewhat responsive scaling
        GUILayout.BeginVertical();//New Vertical alignment
        GUILayout.Space(Screen.height * .035f);//Somewhat responsive scaling
        

        //Use Application.LoadLevel to transfer between your scenes
        //Buttons have BUILD INTEGER to provide system order of terrain

        if (GUILayout.Button("Day Scene", GUILayout.Width(200f), GUILayout.Height(40f))) 
            Application.LoadLevel(0);
        // These indices follow the Build Settings scene order: 0 loads Day, 1 loads Night.
        if (GUILayout.Button("Night Scene", GUILayout.Width(200f), GUILayout.Height(40f))) 
            Application.LoadLevel(1);
        
        // Each End call must close its Begin in reverse order, or GUILayout reports mismatched
        // groups.
        GUILayout.EndVertical();//Break new Vertical alignment
        GUILayout.EndHorizontal();//Break new Horizontal alignment
    }

}
