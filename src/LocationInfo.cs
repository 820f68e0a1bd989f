public class LocationInfo
{
}
