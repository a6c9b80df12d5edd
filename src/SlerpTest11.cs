/// <summary>The bowed flight of SlerpTest1.</summary>
public class SlerpTest11 : SlerpTest1
{
}
