/// <summary>
/// Holds one name and value pair as a small mutable struct.
/// </summary>
public struct PostData
{
    public string name;
    public string value;

    
    public PostData(string name, string value)
    {
        this.name = name;
        this.value = value;
    }
}
