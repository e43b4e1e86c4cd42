/*
 * Shares a panel or a camera view as coroutine enumerators.
 */
using System.Collections;
using UnityEngine;

public interface ISharer
{
    IEnumerator Share(Panel panel);

    IEnumerator Share(bool textBoxIsEnabled, Panel panel);

    IEnumerator Share(Camera camera);
}
