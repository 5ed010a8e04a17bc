/*
 * Tilts the main camera with the device gyroscope. OpenGyro captures the camera's local angles as
 * a base and resets the offsets. Each Update then passes the unbiased rotation rate to
 * ActionGyroscope, adds its x and y to clamped offsets and sets the camera to base minus offsets.
 * CloseGyro disables the component, and Start destroys it on devices without a gyroscope.
 */
using System.Collections.Generic;
using UnityEngine;
using ETModel;
using System;

public class XXGyroscope : MonoBehaviour
{
    public static Action<Vector3> ActionGyroscope = null;

    public static XXGyroscope Instance = null;

    /// <summary>
    /// Defaults keep x fixed at 0 and let y move between -10 and 10.
    /// </summary>
    float up__ = 0, down__ = 0, left__ = -10.0f, right__ = 10.0f;
    float DeltaX = 0, DeltaY = 0;

    public bool OpenGyroscope { get; private set; }
    Vector3 MainCameraLocalEuler__ = Vector3.zero;

    public Vector3 DeltaVector3 = Vector3.zero;

    void Start()
    {
        Instance = this;

        if (!SystemInfo.supportsGyroscope)
        {
            Destroy(this);
            return;
        }
        Input.gyro.updateInterval = 0.1f;
        OpenGyroscope = false;
    }

    public void OpenGyro(string range = "-1")
    {
        // "-1" keeps the current ranges; otherwise only a list of exactly four values, in up,
        // down, left, right order, replaces them.
        if (range != "-1")
        {
            List<float> parse = XXBaseFunction.ParseSingle(range);
            if (parse.Count == 4)
            {
                up__ = parse[0];
                down__ = parse[1];
                left__ = parse[2];
                right__ = parse[3];
            }
        }

        if (Camera.main != null)
        {
            MainCameraLocalEuler__ = Camera.main.transform.localEulerAngles;
            DeltaX = 0;
            DeltaY = 0;
        }
        DeltaVector3 = Vector3.zero;

        Input.gyro.enabled = true;
        this.enabled = true;
        OpenGyroscope = true;
    }
    public void CloseGyro()
    {
        OpenGyroscope = false;
        Input.gyro.enabled = false;
        this.enabled = false;
    }

    void Update()
    {
        if (!OpenGyroscope) return;
        DeltaVector3 = Input.gyro.rotationRateUnbiased;

        if (ActionGyroscope != null)
        {
            ActionGyroscope(DeltaVector3);
        }

        if (Camera.main == null) return;
        // z is zeroed after the callback, so listeners still see it but the camera's roll stays at
        // its base.
        DeltaVector3.z = 0;

        DeltaX += DeltaVector3.x;
        if (DeltaX > down__)
        {
            DeltaX = down__;
        }
        else if (DeltaX < up__)
        {
            DeltaX = up__;
        }

        // With DeltaY at 9.5 and a y rate of 1.2, the sum 10.7 is clamped to 10.
        DeltaY += DeltaVector3.y;
        if (DeltaY > right__)
        {
            DeltaY = right__;
        }
        else if (DeltaY < left__)
        {
            DeltaY = left__;
        }

        DeltaVector3.x = DeltaX;
        DeltaVector3.y = DeltaY;
        Camera.main.transform.localEulerAngles = MainCameraLocalEuler__ - DeltaVector3;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
