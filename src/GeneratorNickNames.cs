/// <summary>
/// Holds no state; CreateDefault just returns a new instance.
/// </summary>
public class GeneratorNickNames
{
    public static GeneratorNickNames CreateDefault()
    {
        return new GeneratorNickNames();
    }
}
