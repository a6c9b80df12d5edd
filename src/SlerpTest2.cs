/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest2 : SlerpTest1
{
}
