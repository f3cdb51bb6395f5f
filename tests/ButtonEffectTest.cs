/*
 * Drives a button's press effect through its pointer handlers and checks the scale and the click
 * sound. Pressing scales the button to 0.8, and releasing restores 1 and plays one ButtonClick. A
 * release after the pointer has left plays nothing unless the pointer came back first, and a
 * non-interactable button neither shrinks nor clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ButtonEffectTest : GameTest
{
    readonly PointerEventData pointer = new PointerEventData();

    static ButtonEffectBase Effect(string name)
    {
        return Object.FindObjectsOfType<ButtonEffectBase>().First(b => b.name == name);
    }

    static int Clicks()
    {
        // Counts only ButtonClick entries in the sound source's record, so other sounds leave the
        // totals unchanged.
        return SoundManager.Instance.sfxSource.played.Count(c => c == "ButtonClick");
    }

    [Fact]
    public void PressShrinksAndReleaseClicks()
    {
        ButtonEffectBase store = Effect("Store");
        store.OnPointerDown(pointer);
        Assert.Equal(0.8f, store.transform.localScale.x, 3);
        Assert.Equal(0, Clicks());
        store.OnPointerUp(pointer);
        Assert.Equal(1f, store.transform.localScale.x, 3);
        Assert.Equal(1, Clicks());
        // A click through the command runner plays the same sound, which brings the total to two.
        Run("click Store");
        Assert.Equal(2, Clicks());
    }

    [Fact]
    public void ReleaseOutsideOrWhileDisabledIsSilent()
    {
        ButtonEffectBase store = Effect("Store");
        store.OnPointerDown(pointer);
        store.OnPointerExit(pointer);
        store.OnPointerUp(pointer);
        Assert.Equal(1f, store.transform.localScale.x, 3);
        Assert.Equal(0, Clicks());

        // Coming back inside before the release clicks again.
        store.OnPointerDown(pointer);
        store.OnPointerExit(pointer);
        store.OnPointerEnter(pointer);
        store.OnPointerUp(pointer);
        Assert.Equal(1, Clicks());

        // With interactable off, a press leaves the scale at 1 and the release adds no click.
        store.GetComponent<Button>().interactable = false;
        store.OnPointerDown(pointer);
        Assert.Equal(1f, store.transform.localScale.x, 3);
        store.OnPointerUp(pointer);
        Assert.Equal(1, Clicks());
    }
}
