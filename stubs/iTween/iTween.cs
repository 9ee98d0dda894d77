// Stand-in for the iTween tweening library: PunchScale, ScaleFrom and ScaleTo really change the
// target's localScale over time, through an iTween component on the target that interpolates in
// Update with Time.deltaTime and removes itself when done. As in iTween, a call that repeats a
// running tween of the same kind on the same target is ignored, and a different one of the same
// kind replaces it.
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Vector3 arg, from, to;
    float time, elapsed;
    bool stopped;

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Begin(target, "ScaleTo", scale, time); }

    // Sets the scale to the given value now and goes back to the original one.
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { Begin(target, "ScaleFrom", scale, time); }

    // Goes out to original + amount and back to the original.
    public static void PunchScale(GameObject target, Vector3 amount, float time) { Begin(target, "PunchScale", amount, time); }

    static void Begin(GameObject target, string kind, Vector3 arg, float time)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.stopped || running.kind != kind) continue;
            if (running.arg == arg && running.time == time) return;
            running.stopped = true;
            Destroy(running);
        }
        Vector3 current = target.transform.localScale;
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.arg = arg;
        tween.time = time;
        tween.from = kind == "ScaleFrom" ? arg : current;
        tween.to = kind == "ScaleTo" ? arg : current;
        target.transform.localScale = tween.from;
    }

    void Update()
    {
        if (stopped) return;
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.localScale = kind == "PunchScale" ? from + arg * Mathf.Sin(Mathf.PI * t) : Vector3.Lerp(from, to, t);
        if (t >= 1f)
        {
            transform.localScale = to;
            stopped = true;
            Destroy(this);
        }
    }
}
