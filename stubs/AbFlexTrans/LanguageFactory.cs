// Stand-in for the outside library AbFlexTrans: fills an object's writable string properties
// from the current language; AbSettings.G sets Current whenever its Language changes.
using System;
using System.ComponentModel;
using System.Reflection;

namespace AbFlexTrans
{
    public static class LanguageFactory
    {
        public static LanguageInfo Current { get; set; }

        public static void FillInstance(Type type, object instance, string prefix)
        {
            LanguageInfo language = Current;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType != typeof(string) || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                string value = language == null ? null : language.GetEntry(prefix + property.Name);
                if (string.IsNullOrEmpty(value))
                {
                    // No text in the language: fall back to the built-in default, if any.
                    DefaultValueAttribute attribute = (DefaultValueAttribute)Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute));
                    if (attribute == null)
                    {
                        continue;
                    }
                    value = Convert.ToString(attribute.Value);
                }
                property.SetValue(instance, value, null);
            }
        }
    }
}
