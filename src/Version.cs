/*
 * Writes " Version " followed by the application version into this object's Text when it starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Version : MonoBehaviour {

    Text versionText;

    void Awake(){
        versionText = GetComponent<Text>();
    }

    void Start(){
        versionText.text = " Version " + Application.version;
    }
}
