/// <summary>A mark in a locale text ("###") and the value that replaces it.</summary>
public class TextFormation
{
    public string mark;
    public string value;

    public TextFormation(string mark, string value)
    {
        this.mark = mark;
        this.value = value;
    }
}
