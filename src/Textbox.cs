/*
 * Holds a text box's font size index and text for saving, and forwards all display work to a
 * TextboxView. Only fontSize and text are written to JSON; after loading, ReInitializeAndRender
 * must attach a view and restore both, because every other method uses the renderer.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[JsonObject(MemberSerialization.OptIn)]
public class TextBox
{
    [JsonProperty]
    public int fontSize;
    [JsonProperty]
    public string text;

    public TextboxView renderer;
    public bool active;
    public InputField inputField;

    public TextBox() { }

    public TextBox(TextboxView renderer)
    {
        this.renderer = renderer;
    }

    public void Appear()
    {
        renderer.Render();
    }

    public void Disappear()
    {
        renderer.Destroy();
        // Once cleared, only ReInitializeAndRender can give the box a view again.
        renderer = null;
    }

    public bool Contains(Vector3 position)
    {
        return renderer.Contains(position);
    }

    public void Activate()
    {
        // The first call only highlights the box; a call on an already active box opens its input
        // field.
        if (!active)
        {
            active = true;
            renderer.Highlight(active);
        }
        else
        {
            renderer.ActivateInputField();
        }
    }

    public void Deactivate()
    {
        active = false;
        // Whatever the input field holds becomes the saved text.
        text = renderer.DeactivateInputField();
        renderer.Highlight(active);
    }

    public void ActivateInput()
    {
        renderer.ActivateInputField();
    }

    public void ReInitializeAndRender(TextboxView renderer)
    {
        this.renderer = renderer;
        renderer.SetInputFieldText(text);
        renderer.SetFontSize(fontSize);
        renderer.Render();
    }

    public void IncreaseFont() 
    {
        // Keeps the index within 0 to 2.
        if (fontSize < 2)
        {
            fontSize++;
            renderer.SetFontSize(fontSize);
        }
    }

    public void DecreaseFont()
    {
        if(fontSize > 0)
        {
            fontSize--;
            renderer.SetFontSize(fontSize);
        }
    }

    public void ToggleFont() {
        // Wraps at the view's list length, e.g. with three sizes, 2 goes back to 0.
        if (fontSize < renderer.fontSizes.Length - 1)
        {
            fontSize++;
        }
        else 
        {
            fontSize = 0;
        }
        renderer.SetFontSize(fontSize);
    }
}
