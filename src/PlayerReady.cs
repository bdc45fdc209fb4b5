using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// Relays an animation event at the end of the intro to listeners set in the inspector.
/// </summary>
public class PlayerReady : MonoBehaviour
{

    public UnityEvent OnEndAnimationEvent;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void OnEndAnimation()
    {
        OnEndAnimationEvent.Invoke();
    }
}
