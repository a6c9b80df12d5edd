/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest13 : SlerpTest1
{
}
