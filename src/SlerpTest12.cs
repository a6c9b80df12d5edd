/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest12 : SlerpTest1
{
}
