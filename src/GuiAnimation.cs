/*
 * A MonoBehaviour whose Start and Update bodies contain no statements.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiAnimation : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
