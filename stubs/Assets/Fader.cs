// Replaces the screen-fader asset. Its steps run one after another: FadeIn darkens the screen
// over the given seconds, StartCoroutine runs a routine on its owner until it ends, FadeOut clears
// the screen again. Each call returns the fader, so calls chain.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fader : MonoBehaviour
{
    static Fader instance;
    /// <summary>0 is clear, 1 is black.</summary>
    public float alpha;
    readonly Queue<IEnumerator> steps = new Queue<IEnumerator>();
    bool running;

    public static Fader Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Fader");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Fader>();
            }
            return instance;
        }
    }

    public Fader FadeIn(float seconds) { return Then(Fade(1, seconds)); }
    public Fader FadeOut(float seconds) { return Then(Fade(0, seconds)); }
    public Fader StartCoroutine(MonoBehaviour owner, IEnumerator routine) { return Then(Run(owner, routine)); }

    Fader Then(IEnumerator step)
    {
        steps.Enqueue(step);
        if (!running)
        {
            running = true;
            StartCoroutine(Play());
        }
        return this;
    }

    IEnumerator Play()
    {
        while (steps.Count > 0)
        {
            yield return StartCoroutine(steps.Dequeue());
        }
        running = false;
    }

    IEnumerator Fade(float to, float seconds)
    {
        float from = alpha;
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            alpha = from + (to - from) * t / seconds;
            yield return null;
        }
        alpha = to;
    }

    IEnumerator Run(MonoBehaviour owner, IEnumerator routine)
    {
        yield return owner.StartCoroutine(routine);
    }
}
