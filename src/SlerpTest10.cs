/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest10 : SlerpTest1
{
}
