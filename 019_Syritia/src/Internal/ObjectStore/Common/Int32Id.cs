/*
 * Represents a numeric id as a value type, optionally qualified by a path of module numbers and by
 * a root name. ToString writes the modules separated by colons, then the id, then # and the root,
 * and Parse reads that form back. Equality and the hash code use only the id, plus the root when
 * both sides have one.
 */
namespace Syritia.Internal.ObjectStore.Common
{
    using System;
    using System.Text;
    using System.Globalization;

    using Syritia.ObjectStore.Model;

    /// <summary>
    /// 指定した数値 Id を表す識別子を表します。
    /// </summary>
    [Serializable]
    public struct Int32Id : IInt32Id, ITypeCodeValue, IContextCloneable
    {
        private string root;
        private int[] modulePath;
        private int id;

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
        /// <summary>
        /// IdCollection.Parse compares an element's type code with this constant to decide whether
        /// Int32Id.Parse reads it.
        /// </summary>
        internal const short TypeCodeValue = 60;

        /// <summary>
        /// ルート名を取得します。
        /// </summary>
        public string Root
        {
            get
            {
                return this.root;
            }
        }

        /// <summary>
        /// モジュールパスを取得します。
        /// </summary>
        public int[] ModulePath
        {
            get
            {
                return this.modulePath;
            }
        }

        /// <summary>
        /// 識別子を取得します。
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// 新しいインスタンスを初期化し、指定した情報を使用して、
        /// 数値の識別子情報を計算します。
        /// </summary>
        public Int32Id( string root, int[] modulePath, int id )
        {
            this.root = root;
            // The array is cloned, so later changes to the caller's array do not alter this id; a
            // null path stays null.
            if ( modulePath != null )
            {
                this.modulePath = modulePath.Clone() as int[];
            }
            else
            {
                this.modulePath = null;
            }
            this.id = id;
        }

        /// <summary>
        /// 新しいインスタンスを初期化し、指定した情報を使用して、
        /// 数値の識別子情報を計算します。
        /// </summary>
        public Int32Id( int[] modulePath, int id )
        {
            this.root = null;
            if ( modulePath != null )
            {
                this.modulePath = modulePath.Clone() as int[];
            }
            else
            {
                this.modulePath = null;
            }
            this.id = id;
        }

        /// <summary>
        /// 現在のインスタンスを表す <see cref="System.String"/> を返します。
        /// </summary>
        public override string ToString()
        {
            // A default instance, with no root and no module path, prints only its id, for example
            // 0.
            if ( this.root == null && this.modulePath == null )
            {
                return this.Id.ToString( CultureInfo.InvariantCulture );
            }
            // For module path {1, 2}, id 7 and root main, the text is 1:2:7#main. With an empty
            // module path, the text starts directly with the id.
            StringBuilder sb = new StringBuilder();
            if ( this.modulePath != null )
            {
                for ( int i = 0; i < this.modulePath.Length; i++ )
                {
                    sb.Append( this.modulePath[ i ] );
                    sb.Append( ":" );
                }
            }
            sb.Append( this.Id );
            if ( this.Root != null )
            {
                sb.Append( "#" );
                sb.Append( this.Root );
            }
            return sb.ToString();
        }

        /// <summary>
        /// 指定した文字列をパースして、新しいインスタンスを返します。
        /// </summary>
        public static Int32Id Parse( string text )
        {
            if ( text == null )
            {
                throw new ArgumentNullException( "text" );
            }

            string[] path;
            string root;
            // Everything after the first # is the root, so the root may contain # but the part
            // before it may not. A # with nothing after it gives a null root, so 5# parses like 5.
            int position = text.IndexOf( '#' );
            if ( position < 0 )
            {
                path = text.Split( ':' );
                root = null;
            }
            else
            {
                path = text.Substring( 0, position ).Split( ':' );
                root = text.Substring( position + 1 );
                if ( root.Length == 0 )
                {
                    root = null;
                }
            }

            // A single field is the bare id with a null module path; otherwise the last field is
            // the id and all earlier fields are modules.
            if ( path.Length == 1 )
            {
                return new Int32Id( root, null, int.Parse( path[ 0 ], CultureInfo.InvariantCulture ) );
            }

            int length = path.Length - 1;
            int[] modulePath = new int[ length ];
            int i;
            for ( i = 0; i < length; i++ )
            {
                modulePath[ i ] = int.Parse( path[ i ], CultureInfo.InvariantCulture );
            }
            // Tracing 1:2:7#main: path holds 1, 2 and 7, and length is 2, so modulePath becomes
            // {1, 2}. The loop leaves i at 2, which indexes the id 7.
            return new Int32Id( root, modulePath, int.Parse( path[ i ], CultureInfo.InvariantCulture ) );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public override bool Equals( object obj )
        {
            return ( obj is Int32Id ) && this.Equals( ( Int32Id ) obj );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public bool Equals( Int32Id obj )
        {
            // The module path never takes part in equality, and the root is compared only when
            // both instances have one, since a null root stands for the referrer's own root.
            if ( this.Root != null && obj.root != null )
            {
                return ( this.root == obj.root ) && ( this.id == obj.id );
            }
            return ( this.id == obj.id );
        }

        /// <summary>
        /// 現在のインスタンスの値のハッシュ コードを取得します。
        /// </summary>
        public override int GetHashCode()
        {
            // Only the id, because an id without a root equals the same id with any root.
            return this.Id;
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public static bool operator ==( Int32Id left, Int32Id right )
        {
            return left.Equals( right );
        }

        /// <summary>
        /// 指定したインスタンスが等しいかどうかを判断します。
        /// </summary>
        public static bool operator !=( Int32Id left, Int32Id right )
        {
            return !left.Equals( right );
        }

        /// <summary>
        /// <see cref="IContextCloneable"/>インターフェースの実装
        /// </summary>
        object IContextCloneable.Clone( object context )
        {
            // Goes through the constructor, which clones the module path array, so the clone does
            // not share that array with this instance.
            return new Int32Id( this.root, this.modulePath, this.id );
        }
    }
}
