namespace TelreRen
{
}
