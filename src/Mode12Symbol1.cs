using UnityEngine;
using DG.Tweening;

/// <summary>
/// MonoBehaviour with empty Start and Update, so attaching it changes nothing at runtime.
/// </summary>
public class Mode12Symbol1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
