namespace EasyMobile
{
}
