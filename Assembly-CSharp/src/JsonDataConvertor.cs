/// <summary>
/// Converter for card server payloads; TestData1 only creates one.
/// </summary>
public class JsonDataConvertor
{
}
