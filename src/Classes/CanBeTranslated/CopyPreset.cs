namespace CopyDamagedData.Classes.CanBeTranslated
{
    public class CopyPreset
    {
    }
}
