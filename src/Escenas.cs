/// <summary>
/// Five integer scene codes, numbered 0 through 4 in order.
/// </summary>
public static class Escenas
{
	public const int GENERAL = 0;
	public const int ENTRADA = 1;
	public const int ENFRENTAMIENTO = 2;
	public const int JUEGO = 3;
	public const int RESULTADO = 4;
}
