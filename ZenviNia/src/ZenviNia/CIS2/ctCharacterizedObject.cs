namespace ZenviNia.CIS2
{
}
