namespace ZenviNia
{
}
