/*
 * Drives one layered character view through rendering three sprites, reordering, flipping, moving,
 * screen positioning, highlighting with its toolbar, and destruction, checking renderer state
 * after each step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests : EngineTest
{
    [Fact]
    public void ALayeredViewOrdersFlipsMovesHighlightsAndIsDestroyed()
    {
        MainCamera().transform.position = new Vector3(100, 50, -10);
        GameObject toolbar = new GameObject("Toolbar");
        toolbar.SetActive(false);
        WizardCharacterView view = new GameObject("Character").AddComponent<WizardCharacterView>();
        view.InitializeToolbar(toolbar);
        view.SetSpriteCount(3);

        view.Render(new List<Sprite> { NewSprite("pose", 4, 4), NewSprite("outfit", 4, 4), NewSprite("face", 4, 4) }, new Vector3(1, 2), 2);
        // The expected orders fit a base of order times the sprite count plus the layer index: 2
        // times 3 is 6, so 6, 7, 8.
        Assert.Equal(new[] { 6, 7, 8 }, view.spriteRenderers.Select(r => r.sortingOrder));
        view.ChangeOrder(1);
        // Order 1 gives base 1 times 3, so 3, 4, 5.
        Assert.Equal(new[] { 3, 4, 5 }, view.spriteRenderers.Select(r => r.sortingOrder));
        view.Flip(true);
        Assert.All(view.spriteRenderers, r => Assert.True(r.flipX));
        view.Move(new Vector3(5, 6, 7));
        // The z of 7 is expected to be dropped to 0.
        Assert.Equal(new Vector3(5, 6, 0), view.transform.position);
        Assert.Equal(new Vector3(100 + 1200 * 16 / 9f, 50, -10), view.UpdatePosition(new Vector3(1, 0.5f)));

        view.Highlight(true);
        // Frames are advanced so the highlight change can take effect before the toolbar and
        // colour are checked.
        Frames(10);
        Assert.True(toolbar.activeSelf);
        Assert.True(view.spriteRenderers[0].color.b < 1);
        view.Highlight(false);
        Frames(10);
        Assert.False(toolbar.activeSelf);
        Assert.Equal(Color.white, view.spriteRenderers[0].color);

        view.Destroy();
        // A destroyed Unity object compares as false.
        Assert.False(view.gameObject);
    }
}
