/*
 * Thin wrappers over System.Enum that reject non-enum types and null or empty input before calling
 * the library. Instances come only from CreateInstance.
 */
using System;

public class ToolEnum
{
    private ToolEnum()
        : base()
    {
    }

    public static ToolEnum CreateInstance()
    {
        return new ToolEnum();
    }

    /// <summary>
    /// Enum.IsDefined with an int argument throws ArgumentException if the enum's underlying type
    /// is not int.
    /// </summary>
    public bool IdDefined<T>(int index) where T : struct, IConvertible
    {
        return Enum.IsDefined(typeof(T), index);
    }

    public T[] GetValues<T>() where T : struct, IConvertible
    {
        return (T[])GetValues(typeof(T));
    }

    public Array GetValues(Type enumType)
    {
        if (!enumType.IsEnum)
            throw new ArgumentException("T must be an enumerated type");

        return Enum.GetValues(enumType);
    }

    public string[] GetNames<T>() where T : struct, IConvertible
    {
        return GetNames(typeof(T));
    }

    public string[] GetNames(Type enumType)
    {
        if (!enumType.IsEnum)
            throw new ArgumentException("T must be an enumerated type");

        return Enum.GetNames(enumType);
    }

    /// <summary>
    /// The generic overload rejects null here, and the non-generic overload it calls also rejects
    /// the empty string.
    /// </summary>
    public T Parse<T>(string value) where T : struct, IConvertible
    {
        if (value == null)
            throw new ArgumentNullException("value");

        return (T)Parse(typeof(T), value);
    }

    public object Parse(Type enumType, string value)
    {
        if (!enumType.IsEnum)
            throw new ArgumentException("T must be an enumerated type");

        if (string.IsNullOrEmpty(value))
            throw new ArgumentException("Value is null or empty");

        // Enum.Parse is case-sensitive, accepts numeric strings, and throws ArgumentException for
        // an unknown name.
        return Enum.Parse(enumType, value);
    }

    /// <summary>
    /// Unboxes the parsed enum to int, which needs int as the enum's underlying type.
    /// </summary>
    public int GetIndex(Type enumType, string value)
    {
        return (int)Parse(enumType, value);
    }
}
