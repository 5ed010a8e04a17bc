/*
 * Animates a two-image bar over the range 0..max. SetValue sets the second image's fill to
 * current/max at once, and Update then grows the first image's fill from current to current+add,
 * reaching the end once timer passes 1, after 1/addSpeed seconds (0.01 s at the default 100).
 */
using UnityEngine;
using UnityEngine.UI;

public class TowSlider : MonoBehaviour
{
    public Image imageSlider0;
    public Image imageSlider1;

    float max;
    float current;
    float add;
    float temp;
    float timer;

    bool change = true;

    public float addSpeed = 100;

    public void SetValue(float current, float add, float max)
    {
        imageSlider1.fillAmount = current / max;
        this.current = current;
        this.add = add;
        this.max = max;
        temp = current;
        timer = 0;
        change = true;
    }

    void Update()
    {
        if (!change)
        {
            return;
        }
        if (timer >= 1)
        {
            change = false;
            timer = 0;
        }
        timer += Time.deltaTime * addSpeed;
        temp = Mathf.Lerp(current, current + add, timer);
        imageSlider0.fillAmount = temp / max;
        if (temp >= (current + add))//提前结束
        {
            imageSlider0.fillAmount = (current + add) / max;
            change = false;
        }
    }
}
