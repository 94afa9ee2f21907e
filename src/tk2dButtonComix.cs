using UnityEngine;

/// <summary>
/// A comic page button; it sends its page number as the message.
/// </summary>
public class tk2dButtonComix : tk2dButtonSelectInt
{
}
