/*
 * Pans a camera on the ground plane while direction buttons are held, and turns it left or right
 * within a fixed range. UI buttons call OnButtonEnter and OnButtonExit to add or remove entries in
 * a held-direction list. Update moves the camera once per entry each frame, bounded by two marker
 * transforms. Awake must run before RotateCam, because it fills the static camera, speed and
 * starting yaw that the static method reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraController : MonoBehaviour
{
    public enum MoveDirectiion
    {
        Forward,
        Back,
        Left,
        Right
    }

    public Transform cameraTransform;
    public float camSpeed = 10;
    public float camRotateSpeed = 20;
    
    /// <summary>
    /// Static so that RotateCam can be called without an instance. Each Awake overwrites these, so
    /// with several controllers the last one to wake wins.
    /// </summary>
    protected static Transform camTrans;
    protected static float rotateSpeed;
    protected static float startEuler;

    /// <summary>
    /// Corner markers: leftBottomPosition gives the minimum x and z for panning in Move, and
    /// rightTopPosition gives the maximum.
    /// </summary>
    [SerializeField]
    private Transform leftBottomPosition;
    [SerializeField]
    private Transform rightTopPosition;

    /// <summary>
    /// May hold the same direction more than once if Enter is called twice, and each copy moves the
    /// camera again in Update.
    /// </summary>
    List<MoveDirectiion> directions;

    private void Awake()
    {
        directions = new List<MoveDirectiion>();
        // The camera is looked up in order: the assigned field, then a Camera on this object, then
        // Camera.main.
        if (cameraTransform == null && GetComponent<Camera>() != null)
        {
            cameraTransform = GetComponent<Camera>().transform;
        }
        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform;
        }
        camTrans = cameraTransform;
        rotateSpeed = camRotateSpeed;
        startEuler = camTrans.eulerAngles.y;
    }

    /// <summary>
    /// Only F, B, L and R map to directions; any other code is ignored.
    /// </summary>
    public void OnButtonEnter(string dir)
    {
        switch (dir)
        {
            case "F":
                directions.Add(MoveDirectiion.Forward);
                break;
            case "B":
                directions.Add(MoveDirectiion.Back);
                break;
            case "L":
                directions.Add(MoveDirectiion.Left);
                break;
            case "R":
                directions.Add(MoveDirectiion.Right);
                break;
        }
    }

    /// <summary>
    /// Remove drops only the first matching entry, so each Enter needs its own Exit.
    /// </summary>
    public void OnButtonExit(string dir)
    {
        switch (dir)
        {
            case "F":
                directions.Remove(MoveDirectiion.Forward);
                break;
            case "B":
                directions.Remove(MoveDirectiion.Back);
                break;
            case "L":
                directions.Remove(MoveDirectiion.Left);
                break;
            case "R":
                directions.Remove(MoveDirectiion.Right);
                break;
        }
    }

    void Update()
    {
        if (directions.Count > 0)
        {
            foreach (MoveDirectiion directiion in directions)
            {
                Move(directiion);
            }
        }
    }

    /// <summary>
    /// Each bound is checked before the step, so the camera stops once it reaches or passes a
    /// marker and can end up to one step (camSpeed * deltaTime) beyond it. Movement follows world
    /// axes, not the camera's facing.
    /// </summary>
    public void Move(MoveDirectiion directiion)
    {
        switch(directiion)
        {
            case MoveDirectiion.Forward:
                if (cameraTransform.transform.position.z < rightTopPosition.position.z)
                {
                    cameraTransform.transform.position += Vector3.forward * camSpeed * Time.deltaTime;
                }
                break;
            case MoveDirectiion.Back:
                if (cameraTransform.transform.position.z > leftBottomPosition.position.z)
                {
                    cameraTransform.transform.position += Vector3.back * camSpeed * Time.deltaTime;
                }
                break;
            case MoveDirectiion.Left:
                if (cameraTransform.transform.position.x > leftBottomPosition.position.x)
                {
                    cameraTransform.transform.position += Vector3.left * camSpeed * Time.deltaTime;
                }
                break;
            case MoveDirectiion.Right:
                if (cameraTransform.transform.position.x < rightTopPosition.position.x)
                {
                    cameraTransform.transform.position += Vector3.right * camSpeed * Time.deltaTime;
                }
                break;
        }
    }

    public static void RotateCam(MoveDirectiion directiion)
    {
        // Left turns negative about the world up axis, and every other direction, including
        // Forward and Back, turns positive.
        int a = (directiion == MoveDirectiion.Left) ? -1 : 1;
        camTrans.Rotate(new Vector3(0, 1, 0), Time.deltaTime * rotateSpeed * a);
        // The turn is measured the short way round, so a start near 0 is not confused by the wrap
        // to 360.
        float turn = Mathf.DeltaAngle(startEuler, camTrans.eulerAngles.y);
        // Within 45 degrees either side of the start yaw nothing more is done. For example, a
        // start of 10 and a current yaw of 60 give a turn of 50, so the yaw is reset to 10 + 45 =
        // 55.
        if (!(turn > 45) && !(turn < -45))
        {
            return;
        }
        // Only y is replaced, so the camera keeps its pitch and roll.
        camTrans.eulerAngles= new Vector3(
            camTrans.eulerAngles.x,
            startEuler + Mathf.Clamp(turn, -45, 45),
            camTrans.eulerAngles.z);
    }
}
