/*
 * Drives a singleton orthographic camera in LateUpdate, only while moveAllowed is set. Each frame
 * it steps the position toward either a fixed point (posTarget) or a followed transform, plus
 * delta, with z held at -10. It also eases orthographicSize toward targetScale. CameraMovementType
 * chooses Lerp (a fraction per frame) or MoveTowards (a fixed speed per second). Most setters
 * return this so calls can be chained. isInMoveNow reports whether the camera is still 0.1 units
 * or more from its goal.
 */
using UnityEngine;
using Solrevan;
using System;

public class CameraController : MonoBehaviour
{
    #region LOCALS && GLOBALS
    /// <summary>
    /// Assigned in Awake; if several controllers exist, the last one to wake wins.
    /// </summary>
    public static CameraController instance;
    public bool moveAllowed;
    bool needFollow;
    Vector2 posTarget;
    Transform trFollowTarget;

    float targetScale;
    public float speedMove = 1f;
    public float speedScale = 1f;
    public Camera curCamera;
    bool isInMoveNow;
    public enum CameraMovementType { lerp, towards };
    [HideInInspector]
    private CameraMovementType currentCameraMovementType;

    /// <summary>
    /// Y clamping is used only in follow mode. With clampY set, the goal y is Mathf.Clamp(target y,
    /// clampYmin, clampYmax) and delta.y is not added.
    /// </summary>
    [Header("Delta пр отрезание координаты Y")]
    public bool clampY;
    public float clampYmax;
    public float clampYmin;

    /// <summary>
    /// Offset added to the goal's x and y in both modes, except for y while clampY is active in
    /// follow mode.
    /// </summary>
    public Vector2 delta;

    


    #endregion
    private void Awake()
    {
        instance = this;
        curCamera = GetComponent<Camera>();
        // Starting targetScale at the camera's current size keeps the zoom unchanged until
        // SetScale is called.
        targetScale = curCamera.orthographicSize;
    }


    void LateUpdate()
    {
        if (!moveAllowed)
            return;

        if (!needFollow)
        {
            // Lerp moves Time.deltaTime*speedMove of the remaining gap each frame. With speedMove
            // 1 at 60 fps that is about 1/60 of the distance, so the camera slows as it nears the
            // goal. MoveTowards instead covers speedMove units per second.
            if (currentCameraMovementType == CameraMovementType.lerp)
            {
                transform.position = Vector3.Lerp(transform.position, new Vector3(posTarget.x + delta.x, posTarget.y + delta.y, -10), Time.deltaTime * speedMove);
                curCamera.orthographicSize = Mathf.Lerp(curCamera.orthographicSize, targetScale, Time.deltaTime * speedScale);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(posTarget.x + delta.x, posTarget.y + delta.y, -10), Time.deltaTime * speedMove);
                curCamera.orthographicSize = Mathf.MoveTowards(curCamera.orthographicSize, targetScale, Time.deltaTime * speedScale);
            }

            // Vector2.Distance uses only x and y, so the fixed z of -10 does not count.
            isInMoveNow = Vector2.Distance(transform.position, posTarget + delta) < 0.1f ? false : true;

        }

        else if (needFollow && trFollowTarget)
        {
            if (currentCameraMovementType == CameraMovementType.lerp)
            {
                transform.position =
                    Vector3.Lerp(transform.position,
                    new Vector3(trFollowTarget.position.x + delta.x,
                        clampY ? Mathf.Clamp(trFollowTarget.position.y, clampYmin, clampYmax) : trFollowTarget.position.y + delta.y, -10),
                        Time.deltaTime * speedMove);
                curCamera.orthographicSize = Mathf.Lerp(curCamera.orthographicSize, targetScale, Time.deltaTime * speedScale);
            }
            else
            {

                transform.position =
                    Vector3.MoveTowards(transform.position,
                    new Vector3(trFollowTarget.position.x + delta.x,
                        clampY ? Mathf.Clamp(trFollowTarget.position.y, clampYmin, clampYmax) : trFollowTarget.position.y + delta.y, -10),
                        Time.deltaTime * speedMove);
                curCamera.orthographicSize = Mathf.MoveTowards(curCamera.orthographicSize, targetScale, Time.deltaTime * speedScale);
            }

            isInMoveNow = Vector2.Distance(transform.position,
                new Vector2(trFollowTarget.position.x + delta.x,
                    clampY ? Mathf.Clamp(trFollowTarget.position.y, clampYmin, clampYmax) : trFollowTarget.position.y + delta.y)) < 0.1f ? false : true;
        }
    }

    /// <summary>
    /// Chainable, e.g. instance.SetTarget(2, 3).SetScale(5).AllowMove(true). While needFollow is
    /// set, posTarget is ignored until StopFollow is called.
    /// </summary>
    public CameraController SetTarget(float _x, float _y)
    {
        posTarget = new Vector2(_x, _y);
        return this;
    }
    public CameraController SetTarget(Vector2 _vec)
    {
        posTarget = _vec;

        return this;
    }
    public CameraController SetTarget(Transform _tr)
    {
        posTarget = _tr.position;
        return this;
    }
    public CameraController SetTarget(String _targetName)
    {
        // GameObject.Find returns null when no active object has this name, so the object must
        // exist in the scene.
        posTarget = GameObject.Find(_targetName).transform.position;
        return this;
    }
    public CameraController SetScale(float _sc)
    {
        targetScale = _sc;
        return this;
    }
    public CameraController AllowMove(bool _allowed)
    {
        moveAllowed = _allowed;
        return this;
    }

    public CameraController SetSpeedMove(float _speed)
    {
        speedMove = _speed;
        return this;
    }
    public CameraController SetSpeedScale(float _speed)
    {
        speedScale = _speed;
        return this;
    }
    public CameraController SetFollow(Transform _tr)
    {
        trFollowTarget = _tr;
        needFollow = true;
        return this;
    }
    public CameraController SetDelta(float _x = 0, float _y = 0)
    {
        delta = new Vector2(_x, _y);
        return this;
    }
    /// <summary>
    /// Makes the camera settle at the follow target's current position. trFollowTarget must have
    /// been set by SetFollow beforehand.
    /// </summary>
    public void StopFollow()
    {
        posTarget = trFollowTarget.transform.position;
        needFollow = false;
    }
    //можно проверять, чтобы сделать задержку при тапе.
    public bool IsCameraInMoveNow()
    {
        return isInMoveNow;
    }

    /// <summary>
    /// Not chainable; it takes effect from the next LateUpdate.
    /// </summary>
    public void SetCameraMovementType(CameraMovementType _CameraMovementType)
    {
        currentCameraMovementType = _CameraMovementType;
    }

    /// <summary>
    /// With the defaults max 0 and min 0, enabling the clamp pins the followed y to 0.
    /// </summary>
    public CameraController SetClampY(bool _clamp, float _max = 0, float _min = 0)
    {
        clampY = _clamp;
        clampYmax = _max;
        clampYmin = _min;
        return this;
    }

    

}
