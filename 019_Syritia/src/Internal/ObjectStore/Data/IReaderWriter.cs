/*
 * Reading and writing of persistent object fields by name, with writes bracketed by StartWriting
 * and EndWriting.
 */
namespace Syritia.Internal.ObjectStore.Data
{
  using System;
  
  public interface IFieldReader
  {
    FieldDictionary Reading();

    bool Contains(String name);
    
    T ReadValue<T>(String name);
    
    void Read();
  }

  public interface IFieldWriter
  {
    void StartWriting(FieldDictionary fields);
    void Write(String name, object value);
    void EndWriting();
  }
}
