// Stand-in for StringFast (a reusable, low-garbage string builder used for UI labels): a thin wrapper over StringBuilder.
using System.Text;

public class StringFast
{
    private readonly StringBuilder _builder;

    public StringFast(int initialCapacity = 32)
    {
        _builder = new StringBuilder(initialCapacity);
    }

    public StringFast Append(string value)
    {
        _builder.Append(value);
        return this;
    }

    public StringFast Clear()
    {
        _builder.Clear();
        return this;
    }

    public override string ToString()
    {
        return _builder.ToString();
    }
}
