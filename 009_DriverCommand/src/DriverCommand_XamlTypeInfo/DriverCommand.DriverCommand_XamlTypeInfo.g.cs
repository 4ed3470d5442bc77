namespace DriverCommand.DriverCommand_XamlTypeInfo
{
    delegate object Activator();
    delegate object CreateFromStringMethod(string args);
    delegate void AddToDictionary(object instance, object key, object item);
    delegate void AddToCollection(object instance, object item);
    delegate void Setter(object instance, object value);
    delegate object Getter(object instance);
    delegate object BoxInstanceMethod(object instance);
}
