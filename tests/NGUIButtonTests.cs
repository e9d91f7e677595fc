using UnityEngine;
using UnityEngine.Headless;
using Xunit;

// Tests that drive the engine stand-in share its static state, so they run one at a time.
[Collection("Engine")]
public class NGUIButtonTests
{
    [Fact]
    public void TapOnButtonActionRunsTheCallbackThatGameViewSet()
    {
        var button = new GameObject("OkButton");
        try
        {
            // ButtonAction brings its BoxCollider and UIButton; Init hooks the click to its callbacks.
            ButtonAction action = button.AddComponent<ButtonAction>();
            action.Init();
            int calls = 0;
            // SE 0: no sound effect is asked for.
            GameView.UpdateButtonAction(button, () => calls++, 0);

            Assert.True(NGUIInput.Tap(button));
            Assert.Equal(1, calls);
        }
        finally
        {
            Object.DestroyImmediate(button);
        }
    }

    [Fact]
    public void AHeldButtonRunsTheLongPressAloneAndAShortTapTheClickAlone()
    {
        var button = new GameObject("UnitButton");
        try
        {
            ButtonAction action = button.AddComponent<ButtonAction>();
            action.Init();
            int clicks = 0, longPresses = 0;
            GameView.UpdateButtonAction(button, () => clicks++, 0);
            GameView.UpdateLongButtonAction(button, _ => longPresses++, null, 0);

            // held past the long press time (0.7 s), then let go: the release's click does not run too
            button.SendMessage("OnPress", true);
            Engine.Run(1f);
            button.SendMessage("OnPress", false);
            button.SendMessage("OnClick");
            Assert.Equal((0, 1), (clicks, longPresses));

            // the next tap is a plain click again
            Assert.True(NGUIInput.Tap(button));
            Assert.Equal((1, 1), (clicks, longPresses));
        }
        finally
        {
            Object.DestroyImmediate(button);
        }
    }
}
