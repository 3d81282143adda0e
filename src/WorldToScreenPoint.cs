using UnityEngine;

public class WorldToScreenPoint : MonoBehaviour{

    public static WorldToScreenPoint Instance { get; private set; }

    RectTransform canvas;
    Camera cam;

    /// <summary>
    /// Keeps one instance; a duplicate destroys its GameObject, but the rest of Awake still runs
    /// for that frame.
    /// </summary>
    void Awake(){
        if (Instance != null && Instance != this){
            Destroy(gameObject);
        } else{
            Instance = this;
        }

        canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
        cam = Camera.main;
    }

    /// <summary>
    /// Converts a world position to a position on the canvas, relative to its center.
    /// </summary>
    /// <param name="_pos"> World position to convert.</param>
    /// <returns>Position on the canvas.</returns>
    public Vector3 GetScreenPosition(Vector3 _pos){
        float width = canvas.sizeDelta.x;
        float height = canvas.sizeDelta.y;

        // Normalises the screen point to 0-1 so it can be scaled to the canvas size whatever the
        // screen resolution.
        float x = cam.WorldToScreenPoint(_pos).x / Screen.width;
        float y = cam.WorldToScreenPoint(_pos).y / Screen.height;

        // Shifts the origin to the canvas centre. On a 1080 wide canvas, x = 0.75 gives 810 - 540
        // = 270.
        return new Vector3(width * x - width / 2, y * height - height / 2);
    }
}
