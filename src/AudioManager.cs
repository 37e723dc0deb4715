using UnityEngine;

/// <summary>
/// Holds the audio source and wind clip; neither is used yet by Start or Update.
/// </summary>
public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip windClip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }
}
