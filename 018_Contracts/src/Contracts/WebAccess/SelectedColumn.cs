/*
 * Selected column described by code, field id and width.
 */
namespace Contracts.WebAccess 
{
  public class SelectedColumn 
  {
    public string Code 
    {
      get; set;
    }
    public int FieldId 
    {
      get; set;
    }
    public int Width 
    {
      get; set;
    }
  }
}
