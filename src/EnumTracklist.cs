/// <summary>
/// Background music tracks. BackgroundMusic keeps the current track as a serialized int, so the
/// numbers must not change; 1 to 5 are the tracks named "Tema 1" to "Tema 5".
/// </summary>
public enum EnumTracklist
{
    NONE = 0,
    MenuPrincipal = 1,
    EntrenamientoCanalizacion = 2,
    Aventura = 3,
    IntroHayden = 4,
    Duelo = 5,
    G_AmunetSira = 6,
    G_MaoAnXi = 7,
    G_FerdinandoFabbri = 8,
    G_NorisAndreev = 9,
    G_AlyssaPorter = 10,
    G_FinalHayden = 11
}
