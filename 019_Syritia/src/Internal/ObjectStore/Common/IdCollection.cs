/*
 * Holds a fixed-size set of ids and converts it to and from a length-prefixed text form. ToString
 * writes each element as its type code, the length of its text and the text itself. Parse reads
 * that form back and picks Int32Id or StringId by the type code. Equality treats the collection as
 * a set. Every member reads the elements through AsList, so an instance created without elements
 * behaves as an empty one.
 */
namespace Syritia.Internal.ObjectStore.Common
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Globalization;

    using Syritia.ObjectStore.Model;

    /// <summary>
    /// <see cref="IId"/>の集合を表します。
    /// </summary>
    [Serializable]
    public class IdCollection : IIdCollection, ITypeCodeValue, IContextCloneable
    {
        /// <summary>
        /// Stays null until a collection is supplied; AsList substitutes the shared empty array, so
        /// the members never see null.
        /// </summary>
        private IId[] ids;

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public IdCollection()
        {
        }

        /// <summary>
        /// 新しいインスタンスを初期化し、指定した集合を使用して、
        /// 要素を計算します。
        /// </summary>
        /// <param name="collection">コピーされる <see cref="IId"/> 集合。</param>
        public IdCollection( IEnumerable<IId> collection )
        {
            // Copies the source into a new array, so later changes to the source do not show here;
            // a null collection makes the List constructor throw ArgumentNullException.
            List<IId> list = new List<IId>( collection );
            this.ids = list.ToArray();
        }

        /// <summary>
        /// 現在のインスタンスを表す <see cref="System.String"/> を返します。 
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            foreach ( IId id in this )
            {
                if ( !first )
                {
                    sb.Append( ";" );
                }
                first = false;
                // Each element must be non-null and implement ITypeCodeValue, or the cast and the
                // TypeCode access throw. An Int32Id with text 5 becomes 60;1;5, and two parts are
                // joined by one more semicolon, as in 60;1;5;60;5;1:2:7.
                sb.Append( ( ( ITypeCodeValue ) id ).TypeCode.ToString( CultureInfo.InvariantCulture ) );
                string idtext = id.ToString();
                sb.Append( ";" );
                sb.Append( idtext.Length );
                sb.Append( ";" );
                sb.Append( idtext );
            }
            return sb.ToString();
        }

        /// <summary>
        /// 指定した文字列をパースして、新しいインスタンスを返します。
        /// </summary>
        public static IdCollection Parse( string text )
        {
            if ( text == null )
            {
                throw new ArgumentNullException( "text" );
            }

            int start = 0;
            int position;
            List<IId> list = new List<IId>();
            // Empty text skips the loop and gives an empty collection.
            while ( start < text.Length )
            {
                position = text.IndexOf( ';', start );
                // Each part is read as three fields: a type code up to the next semicolon, a
                // length up to the one after that, then exactly that many characters. The length
                // prefix lets the id text itself contain semicolons.
                short typeCode = short.Parse( text.Substring( start, position - start ), CultureInfo.InvariantCulture );
                start = position + 1;

                position = text.IndexOf( ';', start );
                int length = int.Parse( text.Substring( start, position - start ), CultureInfo.InvariantCulture );
                start = position + 1;

                string id = text.Substring( start, length );
                // Skips the id text and the one separator after it. Tracing 60;1;5;60;5;1:2:7:
                // start moves from 0 to 3 to 5, the id is 5, and start becomes 7. The second part
                // yields 1:2:7 and leaves start at 18, past the text length of 17, which ends the
                // loop.
                start = start + length + 1;

                // Any type code other than Int32Id's constant is read as a StringId.
                if ( typeCode == Int32Id.TypeCodeValue )
                {
                    list.Add( Int32Id.Parse( id ) );
                }
                else
                {
                    list.Add( StringId.Parse( id ) );
                }
            }
            return new IdCollection( list );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public override bool Equals( object obj )
        {
            IdCollection other = obj as IdCollection;
            if ( other == null )
            {
                return false;
            }
            return this.Equals( other );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public bool Equals( IdCollection obj )
        {
            if ( ReferenceEquals( this, obj ) )
            {
                return true;
            }

            if ( obj == null )
            {
                return false;
            }

            if ( this.Count != obj.Count )
            {
                return false;
            }

            // The counts match and every element of this is found in obj through Contains, which
            // calls each element's Equals, so order does not matter. With Int32Id elements, an id
            // without a root matches the same id with any root.
            foreach ( IId id in this.AsList() )
            {
                if ( !obj.Contains( id ) )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 現在のインスタンスの値のハッシュ コードを取得します。
        /// </summary>
        public override int GetHashCode()
        {
            // Equals ignores order and multiplicity, so only the element count is stable across
            // collections that compare equal.
            return this.Count;
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public static bool operator ==( IdCollection left, IdCollection right )
        {
            if ( ReferenceEquals( left, right ) )
            {
                return true;
            }

            // The reference test already returned true when both are null, so a null left here
            // means right is not null. A null right with a non-null left reaches Equals, which
            // returns false.
            if ( ReferenceEquals( left, null ) )
            {
                return false;
            }
            return left.Equals( right );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public static bool operator !=( IdCollection left, IdCollection right )
        {
            if ( ReferenceEquals( left, right ) )
            {
                return false;
            }

            if ( ReferenceEquals( left, null ) )
            {
                return true;
            }
            return !left.Equals( right );
        }

        /// <summary>
        /// 現在のインスタンスを <see cref="System.Collections.IList"/> 形式で取得します。 
        /// </summary>
        private IList<IId> AsList()
        {
            if ( this.ids == null )
            {
                // One static empty array is shared by all instances that hold no elements.
                return empty;
            }
            return this.ids;
        }

        /// <summary>
        /// <see cref="IList{T}"/>インターフェースの実装
        /// </summary>
        public int IndexOf( IId item )
        {
            return this.AsList().IndexOf( item );
        }

        public IId this[ int index ]
        {
            get
            {
                return this.AsList()[ index ];
            }
            set
            {
                // Writes into the stored array in place; the number of elements cannot change.
                this.AsList()[ index ] = value;
            }
        }

        /// <summary>
        /// <see cref="ICollection{T}"/>インターフェースの実装
        /// </summary>
        public bool Contains( IId item )
        {
            return this.AsList().Contains( item );
        }

        public void CopyTo( IId[] array, int arrayIndex )
        {
            this.AsList().CopyTo( array, arrayIndex );
        }

        public int Count
        {
            get
            {
                return this.AsList().Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.AsList().IsReadOnly;
            }
        }

        /// <summary>
        /// <see cref="IEnumerable{IId}"/>インターフェースの実装
        /// </summary>
        public IEnumerator<IId> GetEnumerator()
        {
            return this.AsList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.AsList().GetEnumerator();
        }

        /// <summary>
        /// <see cref="ITypeCodeValue"/>インターフェースの実装
        /// </summary>
        public short TypeCode
        {
            get
            {
                return TypeCodeValue;
            }
        }
        private const short TypeCodeValue = 63;

        /// <summary>
        /// <see cref="IContextCloneable"/>インターフェースの実装
        /// </summary>
        public object Clone( object context )
        {
            // The clone gets its own array of the same length. Each non-null element is cloned
            // with the same context, and null elements stay null. An element whose clone is not an
            // IId becomes null through the as cast.
            IdCollection clone = new IdCollection();
            if ( this.ids != null )
            {
                clone.ids = new IId[ this.ids.Length ];
                for ( int i = 0; i < this.ids.Length; i++ )
                {
                    if ( this.ids[ i ] != null )
                    {
                        clone.ids[ i ] = this.ids[ i ].Clone( context ) as IId;
                    }
                }
            }
            return clone;
        }

        private static IId[] empty = new IId[ 0 ];
    }
}
