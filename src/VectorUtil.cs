/*
 * Static helpers that set, offset or zero one component of a Transform's world position, local
 * position, local scale or Euler rotation while keeping the other two. Each helper builds the new
 * value in the shared static vector and assigns it whole. This is needed because position,
 * localPosition, localScale and eulerAngles return copies of a Vector3 struct, and a single
 * component cannot be set through the property. Every call overwrites vector, so its contents
 * reflect only the last helper that ran.
 */
using UnityEngine;

public class VectorUtil : MonoBehaviour
{
    public enum TYPE { x, y, z };
    public static Vector3 vector = Vector3.zero;

    /// <summary>
    /// Returns a uniform 2D scale with z fixed at 1, so scale2D(2) gives (2, 2, 1). The result is a
    /// copy, so later helper calls do not change it.
    /// </summary>
    public static Vector3 scale2D(float value)
    {
        vector.x = value;
        vector.y = value;
        vector.z = 1f;
        return vector;
    }

    /// <summary>
    /// Sets world x only: a transform at (2, 3, 4) given 7 ends at (7, 3, 4).
    /// </summary>
    public static void x(Transform obj, float value)
    {
        vector.x = value;
        vector.y = obj.transform.position.y;
        vector.z = obj.transform.position.z;
        obj.transform.position = vector;
    }

    /// <summary>
    /// Offsets world x: (2, 3, 4) with value 5 gives (7, 3, 4), and a negative value moves toward
    /// negative x.
    /// </summary>
    public static void addx(Transform obj, float value)
    {
        vector.x = obj.transform.position.x + value;
        vector.y = obj.transform.position.y;
        vector.z = obj.transform.position.z;
        obj.transform.position = vector;
    }

    public static void y(Transform obj, float value)
    {
        vector.x = obj.transform.position.x;
        vector.y = value;
        vector.z = obj.transform.position.z;
        obj.transform.position = vector;
    }
    /// <summary>
    /// Follows the same pattern as addx along y: (2, 3, 4) with -1 gives (2, 2, 4).
    /// </summary>
    public static void addy(Transform obj, float value)
    {
        vector.x = obj.transform.position.x;
        vector.y = obj.transform.position.y + value;
        vector.z = obj.transform.position.z;
        obj.transform.position = vector;
    }
    public static void z(Transform obj, float value)
    {
        vector.x = obj.transform.position.x;
        vector.y = obj.transform.position.y;
        vector.z = value;
        obj.transform.position = vector;
    }
    public static void addz(Transform obj, float value)
    {
        vector.x = obj.transform.position.x;
        vector.y = obj.transform.position.y;
        vector.z = obj.transform.position.z + value;
        obj.transform.position = vector;
    }

    /// <summary>
    /// Rotates by value degrees about the z axis, added to the current rotation through
    /// Transform.Rotate, which uses local space by default.
    /// </summary>
    public static void rotateAddZ(Transform obj, float value)
    {
        vector.x = 0f;
        vector.y = 0f;
        vector.z = value;
        obj.transform.Rotate(vector);
    }
    /// <summary>
    /// Sets the absolute Euler y angle while keeping the current Euler x and z.
    /// </summary>
    public static void rotatey(Transform obj, float value)
    {
        vector.x = obj.transform.eulerAngles.x;
        vector.y = value;
        vector.z = obj.transform.eulerAngles.z;
        obj.transform.eulerAngles = vector;
    }

    /// <summary>
    /// The addlocal helpers offset localPosition, which is relative to the parent, instead of world
    /// position. addlocalx with 10 on local (0, 5, 0) gives (10, 5, 0).
    /// </summary>
    public static void addlocalx(Transform obj, float value)
    {
        vector.x = obj.transform.localPosition.x + value;
        vector.y = obj.transform.localPosition.y;
        vector.z = obj.transform.localPosition.z;
        obj.transform.localPosition = vector;
    }
    public static void addlocaly(Transform obj, float value)
    {
        vector.x = obj.transform.localPosition.x;
        vector.y = obj.transform.localPosition.y + value;
        vector.z = obj.transform.localPosition.z;
        obj.transform.localPosition = vector;
    }
    public static void addlocalz(Transform obj, float value)
    {
        vector.x = obj.transform.localPosition.x;
        vector.y = obj.transform.localPosition.y;
        vector.z = obj.transform.localPosition.z + value;
        obj.transform.localPosition = vector;
    }

    public static void localx(Transform obj, float value)
    {
        vector.x = value;
        vector.y = obj.transform.localPosition.y;
        vector.z = obj.transform.localPosition.z;
        obj.transform.localPosition = vector;
    }
    /// <summary>
    /// Sets local y. RatioToPosition uses this to place its go_Main object.
    /// </summary>
    public static void localy(Transform obj, float value)
    {
        vector.x = obj.transform.localPosition.x;
        vector.y = value;
        vector.z = obj.transform.localPosition.z;
        obj.transform.localPosition = vector;
    }
    public static void localz(Transform obj, float value)
    {
        vector.x = obj.transform.localPosition.x;
        vector.y = obj.transform.localPosition.y;
        vector.z = value;
        obj.transform.localPosition = vector;
    }

    /// <summary>
    /// Moves the transform to the world origin, whereas localZero moves it onto its parent's
    /// origin.
    /// </summary>
    public static void zero(Transform obj)
    {
        vector.x = 0f;
        vector.y = 0f;
        vector.z = 0f;
        obj.transform.position = vector;
    }
    public static void localZero(Transform obj)
    {
        vector.x = 0f;
        vector.y = 0f;
        vector.z = 0f;
        obj.transform.localPosition = vector;
    }
    /// <summary>
    /// The zero helpers call x, y, z, localx, localy or localz with 0, so each follows the same
    /// world or local rule as the helper it calls.
    /// </summary>
    public static void zeroX(Transform obj)
    {
        x(obj, 0f);
    }
    public static void zeroY(Transform obj)
    {
        y(obj, 0f);
    }
    public static void zeroZ(Transform obj)
    {
        z(obj, 0f);
    }
    public static void localZeroX(Transform obj)
    {
        localx(obj, 0f);
    }
    public static void localZeroY(Transform obj)
    {
        localy(obj, 0f);
    }

    public static void localZeroZ(Transform obj)
    {
        localz(obj, 0f);
    }

    /// <summary>
    /// The scale helpers change one axis of localScale: scaleX(t, 2) on (1, 1, 1) gives (2, 1, 1).
    /// </summary>
    public static void scaleX(Transform obj, float value)
    {
        vector.x = value;
        vector.y = obj.transform.localScale.y;
        vector.z = obj.transform.localScale.z;
        obj.transform.localScale = vector;
    }
    public static void scaleY(Transform obj, float value)
    {
        vector.x = obj.transform.localScale.x;
        vector.y = value;
        vector.z = obj.transform.localScale.z;
        obj.transform.localScale = vector;
    }
    public static void scaleZ(Transform obj, float value)
    {
        vector.x = obj.transform.localScale.x;
        vector.y = obj.transform.localScale.y;
        vector.z = value;
        obj.transform.localScale = vector;
    }
}
