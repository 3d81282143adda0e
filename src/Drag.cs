/*
 * Lets the player drag a monster along the ground. A press on layer grabs a monster, marks it
 * dragged and sets it idle. While it is held, rays against layerDragging set the target point, or
 * on a miss the pointer's world x is used within the ground's width. Each frame the monster slides
 * toward that point at height zero, and release lets it go.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Drag : MonoBehaviour
{
    Movement targetMob;
    Camera cam;
    Transform ground;

    [SerializeField] LayerMask layer;
    [SerializeField] LayerMask layerDragging;

    Vector3 hitPoint;
    int range = 100;
    float dragSpeed = 8;

    private void Awake()
    {
        cam = Camera.main;
        ground = GameObject.FindGameObjectWithTag("Ground").transform;
    }

    void Update()
    {
        // An active drag keeps running over UI, with the mouse and with a touch.
        if (targetMob == null && (EventSystem.current.IsPointerOverGameObject() 
            || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))))
            return;
        
        if (Input.GetMouseButton(0))
        {
            TheRay();
        }

        if (Input.GetMouseButtonUp(0) && targetMob != null)
        {
            targetMob.isDragged = false;
            targetMob = null;
        }

        if (targetMob != null)
        {
            DragMonster();
        }
    }

    private void TheRay()
    {   
        // Once a monster is held, rays use the dragging layer, so the grab is not lost to other
        // colliders.
        LayerMask currentLayer = layer;
        if (targetMob != null)
            currentLayer = layerDragging;

        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);        
        if (Physics.Raycast(ray, out hit, range, currentLayer))
        {
            hitPoint = hit.point;
            if (hit.transform.tag == "Monster" && targetMob == null)
            {               
                targetMob = hit.transform.GetComponent<Movement>();
                targetMob.isDragged = true;
                targetMob.SetMovementState(Movement.MovementState.Idle);
            }
        }
        else //uses the touched position x axis to move in mouse direction        
        {
            float mouseX = cam.ScreenToWorldPoint(Input.mousePosition).x;
            // Keeps x within the ground's half-width; a ground x scale of 20 allows −10 to 10.
            if (mouseX > -ground.localScale.x/2f && mouseX < ground.localScale.x/2f)
            {
                hitPoint.x = mouseX;
            }
        }                 
    }

    private void DragMonster()
    {
        // The drag target stays on the ground plane.
        hitPoint.y = 0;        
        // Moves a fraction of the way each frame, about 8 / 60 ≈ 0.13 at 60 frames per second,
        // which gives the monster a smooth trailing motion.
        targetMob.transform.position = Vector3.Lerp(targetMob.transform.position, hitPoint, dragSpeed * Time.deltaTime);
    }
}
