/*
 * Holds data for one map: its world number, three background objects, control points with stage
 * indices, decorations and a checkpoint. TransformData's fields match Transform property names, so
 * ComponentData can capture and apply them.
 */
using System;
using UnityEngine;

[Serializable]
public class TransformData : ComponentData
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
}
[Serializable]
public class Decoration
{
    public GameObject prefab;
    public TransformData transform;
}

[Serializable]
public class Checkpoint
{
    public GameObject prefab;
    public Vector2 position;
}

public class MapAsset : ScriptableObject
{
    public int world;
    public GameObject bg1;
    public GameObject bg2;
    public GameObject bg3;
    public Vector2[] controlPoints;
    public int[] stagePointIndices;
    public Decoration[] decorations;
    public Checkpoint checkpoint;
}
