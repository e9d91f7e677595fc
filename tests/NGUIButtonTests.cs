using UnityEngine;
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
}
