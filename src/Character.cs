using System;

/// <summary>
/// A character of the older kind (see Character2) as placed on a panel; CharacterView renders it and
/// the saver keeps the recently used ones.
/// </summary>
[Serializable]
public class Character : Asset
{
}
