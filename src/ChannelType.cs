/*
 * Serializable distribution channel identifiers numbered 0 to 2; System supplies the attribute.
 */
using System;

[Serializable]
public enum ChannelType
{
    velnevia = 0,
    gamebase = 1,
    velnevia_esa = 2,
}
