/*
 * Holds a text given at construction and returns it unchanged as its string form.
 */
namespace ClassLibrary1
{
    public class Class1
    {
        private readonly string _text;

        public Class1(string text)
        {
            this._text = text;
        }

        public override string ToString()
        {
            return this._text;
        }
    }
}
