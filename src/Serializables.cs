/*
 * Field-only copies of Unity's Vector2 and Vector3 for serializing; the constructors copy the
 * components in, and the static Convert methods rebuild the Unity type.
 */
using MsgPack;
using MsgPack.Serialization;
using UnityEngine;

public struct Vector2Serializable
{
    public float x;
    public float y;

    public Vector2Serializable(Vector2 input)
    {
        x = input.x;
        y = input.y;
    }

    public static Vector2 Convert (Vector2Serializable input)
    {
        return new Vector2(input.x, input.y);
    }
}

public struct Vector3Serializable
{
    public float x;
    public float y;
    public float z;

    public Vector3Serializable(Vector3 input)
    {
        x = input.x;
        y = input.y;
        z = input.z;
    }

    public static Vector3 Convert(Vector3Serializable input)
    {
        return new Vector3(input.x, input.y, input.z);
    }

}
