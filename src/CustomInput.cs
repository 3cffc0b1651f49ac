/*
 * Samples one button and two axes once per physics step into a bit mask, keeping the previous
 * step's mask. The static helpers use the two masks to detect presses and releases between steps.
 */
using System;
using UnityEngine;

[Serializable]
public class CustomInput : MonoBehaviour
{
    public static int btnA = 1;
    public static int btnUp = 2;
    public static int btnDown = 4;
    public static int btnLeft = 8;
    public static int btnRight = 16;

    public static int previousInput;
    public static int presentInput;

    public virtual void FixedUpdate()
    {
        previousInput = presentInput;

        presentInput = 0;

        if (Input.GetButton("A Button"))
        {
            presentInput |= btnA;
        };

        // A negative Y axis counts as up and a positive one as down.
        if (Input.GetAxis("Y Axis") < 0)
        {
            presentInput |= btnUp;
        };

        if (Input.GetAxis("Y Axis") > 0)
        {
            presentInput |= btnDown;
        };

        if (Input.GetAxis("X Axis") < 0)
        {
            presentInput |= btnLeft;
        };

        if (Input.GetAxis("X Axis") > 0)
        {
            presentInput |= btnRight;
        };
    }

    /// <summary>
    /// Returns 1 only in the step a bit turns on; with a mask of several bits, it needs some bit on
    /// now and none of them on before.
    /// </summary>
    public static int GetButtonDown(int btn)
    {
        if ((btn & presentInput) != 0)
        {
            if ((btn & previousInput) == 0)
            {
                return 1;
            }
            else
            {
                return 0;
            };
        }
        else
        {
            return 0;
        };
    }

    /// <summary>
    /// Returns the masked previous bits rather than 1, so releasing btnLeft yields 8; the result is
    /// 0 if any bit of btn is still held.
    /// </summary>
    public static int GetButtonUp(int btn)
    {
        if ((btn & presentInput) == 0)
        {
            return btn & previousInput;
        }
        else
        {
            return 0;
        };
    }

    public virtual void Main()
    {
    }
}
