/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest5 : SlerpTest1
{
}
