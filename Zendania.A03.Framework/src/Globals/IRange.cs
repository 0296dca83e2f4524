/*
 * Generic range contract with From and To bounds and three containment checks, two for values and
 * one for ranges.
 */
namespace Zendania.A03.Framework.Globals;

public interface IRange<T>
{
    T From { get; }
    T To { get; }

    bool Includes(T value);
    bool IncludesWithoutBounds(T value);
    bool Includes(IRange<T> range);
}
