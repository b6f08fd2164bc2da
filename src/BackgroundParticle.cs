/*
 * Keeps one BackgroundParticle alive across scene loads; any later copy destroys its own
 * GameObject in Awake.
 */
using UnityEngine;

public class BackgroundParticle : MonoBehaviour
{
    public static BackgroundParticle Instanced;

    private void Awake()
    {
        if (Instanced == null)
        {
            DontDestroyOnLoad(gameObject);
            Instanced = this;
        }else
        {
            DestroyImmediate(gameObject);
        }
    }

}
