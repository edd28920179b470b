/*
 * Holds one idiom story row; Init reads its id, name and story from a JSON object.
 */
using MiniJson;

public class ClassicalIdiomStoryConfig
{
    public int id;
    public string name;
    public string story;
    public ClassicalIdiomStoryConfig()
    {
    }
    public void Init(JsonValue json)
    {
        id = json.Get("id").GetInt();
        name = json.Get("name").GetString();
        story = json.Get("story").GetString();
    }
}
