/*
 * Draws one sprite or a list of sprites at a position with a sorting order, then moves, scales,
 * flips, highlights, reorders, hit-tests or destroys them, and drives an input field.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IRenderer
{
    void Render(Sprite s, Vector3 position, int order);

    void Render(List<Sprite> sprites, Vector3 position, int order);

    void Move(Vector3 position);

    Vector3 UpdatePosition(Vector3 position);

    void Highlight(bool active);

    void ChangeOrder(int sortingOrder);

    void Destroy();

    void Flip(bool flipped);

    void ActivateInputField(string text);

    void SetInputFieldText(string text);

    Vector3 Scale(float amount, Vector3 position);
    bool Contains(Vector3 position);
    string DeactivateInputField();
}
