/*
 * Holds one global timing constant, read statically from anywhere.
 */
using UnityEngine;

public class Config {
    public static float SceneAnimateTime = 0.38f;
}
