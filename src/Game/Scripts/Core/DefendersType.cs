//Nombres de los defensores tal como los usa la info (Data/Defenders)
public enum DefendersType
{
    TheJuggler,
    TheMagician,
    TheMime,
    TheOldStrongman
}
