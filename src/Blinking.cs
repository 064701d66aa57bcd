/*
 * Makes a TextMeshPro label blink by switching it between yellow and fully transparent every
 * secsToBlink seconds, timed with a frame-time accumulator.
 */
using UnityEngine;
using TMPro;

public class Blinking : MonoBehaviour
{
    private float secsToBlink = 0.25f;
    private float currentSecsToBlink = 0;
    private TextMeshProUGUI txt;
    private bool isOn = true;

    private void Start()
    {
        txt = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        currentSecsToBlink += Time.deltaTime;

        // The accumulator resets to zero rather than subtracting 0.25, so any time past the
        // threshold is dropped at each toggle.
        if(currentSecsToBlink >= secsToBlink)
        {
            isOn = !isOn;
            currentSecsToBlink = 0f;

            if(isOn)
            {
                txt.color = Color.yellow;
            }
            else
            {
                txt.color = new Color(1, 1, 1, 0);
            }
        }
    }
}
