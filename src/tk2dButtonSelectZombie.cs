using UnityEngine;

/// <summary>
/// A zombie button of the zombie book; it sends its number as the message.
/// </summary>
public class tk2dButtonSelectZombie : tk2dButtonSelectInt
{
}
