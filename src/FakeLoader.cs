/*
 * Plays a scripted loading bar. FakeStart runs the queue entries in order; each entry sets the
 * label text and target percent, then waits its waitTime. OnEndLoad fires after the last entry, or
 * at once if the queue is empty. Update eases the shown value toward the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FakeLoader : MonoBehaviour
{

    [Range(0, 100)]
    public float Loading;
    private float _loading;
    public Image image;
    public Text textState;
    public QueueClass[] queue;
    public UnityEvent OnEndLoad;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Call Start Fake Loader
    /// </summary>
    public void FakeStart()
    {
        StartCoroutine(CoroutineTime());
    }

    IEnumerator CoroutineTime()
    {
        _loading = 0;
        Loading = 0;
        for (int i = 0; i < queue.Length;)
        {
            var qc = queue[i++];
            textState.text = qc.text;
            Loading = qc.percent;
            yield return new WaitForSeconds(qc.waitTime);
        }
        OnEndLoad.Invoke();
    }

    // Update is called once per frame
    void Update()
    {
        // Closes one twenty-fifth of the gap per frame: heading to 40 from 0 gives 1.6, then
        // 3.136. The speed therefore depends on frame rate.
        _loading += (Loading - _loading) / 25;
        // Maps the 0–100 range onto the 0–1 fill amount.
        image.fillAmount = _loading / 100;
    }

    [System.Serializable]
    public class QueueClass
    {
        public string text;
        public float percent;
        public float waitTime;
    }
}
