/// <summary>
/// Empty public class with no fields, methods or behavior.
/// </summary>
public class Defines
{
}
