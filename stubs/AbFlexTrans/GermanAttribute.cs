// Stand-in for the outside library AbFlexTrans: the German text of a text property.
using System;

namespace AbFlexTrans
{
    [AttributeUsage(AttributeTargets.Property)]
    public class GermanAttribute : Attribute
    {
        public GermanAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
