/*
 * Builds Entity Framework column models for a migration. Each method in ColumnDefinitions takes an
 * EF ColumnBuilder, creates one ColumnModel per column, and passes them positionally to one of the
 * generic holder classes below. The argument order in each call therefore fixes the column order
 * for that set. The methods share no state and can be called in any order, each working only from
 * the builder it is given. Every column passes storeType: null and annotations: null, so it keeps
 * the provider's default type mapping and has no annotations.
 */
namespace Zendania.A58.WebApplication.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    internal sealed partial class InitialCreate : DbMigration, IDbMigrationSeed<DatabaseContext>, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private sealed partial class ColumnDefinitions
        {
            /// <summary>
            /// Returns three Guid column models, all with nullable: false, so none of the three
            /// columns can hold NULL; the holder receives them in the order they are built.
            /// </summary>
            internal  ay<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apm( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new ay<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Builds a required Guid, then a required string capped at 256 characters, then a
            /// string with neither nullable nor maxLength given. The third column keeps the
            /// builder's defaults: no length limit and no non-null rule.
            /// </summary>
            internal  at<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apn( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new at<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.String(nullable: false, maxLength: 256, storeType: null, annotations: null), c.String(storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Nine columns in fixed order: two required Guids, a required 256-character string,
            /// two DateTime-and-string pairs not marked non-nullable, an optional Guid, and a
            /// required Boolean last.
            /// </summary>
            internal  az<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apo( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              // Columns 4 and 6 are DateTime without nullable, so rows may leave them empty, while
              // column 9 (Boolean, nullable: false) must always have a value. Position matters
              // because az binds the first argument to T1 and so on through T9.
              return  new az<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null), c.String(nullable: false, maxLength: 256, storeType: null, annotations: null), c.DateTime(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.DateTime(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Guid(storeType: null, annotations: null), c.Boolean(nullable: false, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// The widest set, with nineteen columns. It opens with a required string of at most
            /// 128 characters, then two required strings with no length cap. The fourth column is a
            /// required int with identity: false, so the caller supplies that value rather than the
            /// store generating it.
            /// </summary>
            internal  ba<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> app( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              // Counting from 1, columns 5 and 6 are required 256-character strings and 7 to 9 are
              // optional Guids. Columns 10 and 12 to 14 are optional unbounded strings, while 11,
              // 15, 16 and 18 are required Booleans. Column 17 is an optional DateTime and 19
              // another required non-identity int. Adding or removing a column means changing both
              // this argument list and the ba type-parameter count together.
              return  new ba<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(nullable: false, storeType: null, annotations: null), c.String(nullable: false, storeType: null, annotations: null), c.Int(nullable: false, identity: false, storeType: null, annotations: null), c.String(nullable: false, maxLength: 256, storeType: null, annotations: null), c.String(nullable: false, maxLength: 256, storeType: null, annotations: null), c.Guid(storeType: null, annotations: null), c.Guid(storeType: null, annotations: null), c.Guid(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Boolean(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Boolean(nullable: false, storeType: null, annotations: null), c.Boolean(nullable: false, storeType: null, annotations: null), c.DateTime(storeType: null, annotations: null), c.Boolean(nullable: false, storeType: null, annotations: null), c.Int(nullable: false, identity: false, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Starts with an int column marked identity: true, so the database assigns its value
            /// on insert. It is followed by a required string of at most 128 characters and two
            /// optional unbounded strings.
            /// </summary>
            internal  bb<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apq( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bb<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Int(nullable: false, identity: true, storeType: null, annotations: null), c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Three strings, each with nullable: false and maxLength: 128. A missing value, or one
            /// longer than 128 characters, does not fit any of these columns.
            /// </summary>
            internal  bc<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apr( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bc<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(nullable: false, maxLength: 128, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// A required 128-character string and a required Guid, then an optional DateTime and
            /// an optional unbounded string; the bd holder takes them in exactly that order.
            /// </summary>
            internal  bd<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> aps( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bd<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null), c.DateTime(storeType: null, annotations: null), c.String(storeType: null, annotations: null));
            }
            
            /// <summary>
            /// One of two two-column sets; the other, apx, differs only in letting its second
            /// column hold 256 characters instead of 128.
            /// </summary>
            internal  bf<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apt( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bf<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(nullable: false, maxLength: 128, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Eleven columns: a required Guid, a required DateTime, seven optional unbounded
            /// strings, a Binary column with no length or nullability given, and a required
            /// non-identity int at the end.
            /// </summary>
            internal  bg<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apu( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              // The DateTime here passes nullable: false, unlike the DateTime columns in apo, app
              // and aps, so every row needs a date-time value.
              return  new bg<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.DateTime(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Binary(storeType: null, annotations: null), c.Int(nullable: false, identity: false, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Builds Guid, string, string, Guid, string; both Guids are required and the three
            /// strings are optional and unbounded.
            /// </summary>
            internal  bh<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apv( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bh<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Produces the same five column definitions as apv, in the same order; only the holder
            /// type differs. A change meant for both sets has to be made in each method.
            /// </summary>
            internal  bi<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apw( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new bi<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.Guid(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Two required strings, the first capped at 128 characters and the second at 256. For
            /// example, a 200-character value fits the second column but not the first.
            /// </summary>
            internal  k<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apx( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              return  new k<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.String(nullable: false, maxLength: 128, storeType: null, annotations: null), c.String(nullable: false, maxLength: 256, storeType: null, annotations: null));
            }
            
            /// <summary>
            /// Starts with a Guid marked identity: true, which EF treats as store-generated. It is
            /// followed by a required non-identity int, a required unbounded string, an optional
            /// unbounded string and a required DateTime.
            /// </summary>
            internal  bj<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel> apy( System.Data.Entity.Migrations.Builders.ColumnBuilder c)
            {
              // This is the only Guid column in these definitions with identity: true; every other
              // c.Guid call leaves identity unset.
              return  new bj<System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel, System.Data.Entity.Migrations.Model.ColumnModel>(c.Guid(nullable: false, identity: true, storeType: null, annotations: null), c.Int(nullable: false, identity: false, storeType: null, annotations: null), c.String(nullable: false, storeType: null, annotations: null), c.String(storeType: null, annotations: null), c.DateTime(nullable: false, storeType: null, annotations: null));
            }
        }

        // The anonymous types of the lost Up(): one argument per column.
        private sealed class ay<T1, T2, T3> { public ay(T1 p1, T2 p2, T3 p3) { } }
        /// <summary>
        /// Like ay, a three-slot holder whose constructor takes one value per type argument; apn
        /// fills it with Guid, bounded-string and unbounded-string models.
        /// </summary>
        private sealed class at<T1, T2, T3> { public at(T1 p1, T2 p2, T3 p3) { } }
        /// <summary>
        /// Nine-slot holder for apo; the type-parameter count must match the number of arguments
        /// apo passes, or the call will not compile.
        /// </summary>
        private sealed class az<T1, T2, T3, T4, T5, T6, T7, T8, T9> { public az(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8, T9 p9) { } }
        /// <summary>
        /// Nineteen-slot holder for app; its constructor lists p1 to p19 in the same order as the
        /// columns built there.
        /// </summary>
        private sealed class ba<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13, T14, T15, T16, T17, T18, T19> { public ba(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8, T9 p9, T10 p10, T11 p11, T12 p12, T13 p13, T14 p14, T15 p15, T16 p16, T17 p17, T18 p18, T19 p19) { } }
        /// <summary>
        /// Four-slot holder for apq, which passes the identity int model first.
        /// </summary>
        private sealed class bb<T1, T2, T3, T4> { public bb(T1 p1, T2 p2, T3 p3, T4 p4) { } }
        /// <summary>
        /// Three-slot holder for apr's three 128-character strings; it has the same shape as ay and
        /// at but is a separate type.
        /// </summary>
        private sealed class bc<T1, T2, T3> { public bc(T1 p1, T2 p2, T3 p3) { } }
        /// <summary>
        /// Four-slot holder for aps; same arity as bb but a distinct type.
        /// </summary>
        private sealed class bd<T1, T2, T3, T4> { public bd(T1 p1, T2 p2, T3 p3, T4 p4) { } }
        /// <summary>
        /// Two-slot holder for apt's pair of 128-character strings.
        /// </summary>
        private sealed class bf<T1, T2> { public bf(T1 p1, T2 p2) { } }
        /// <summary>
        /// Eleven-slot holder for apu, with the Binary model in slot ten and the int in slot
        /// eleven.
        /// </summary>
        private sealed class bg<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> { public bg(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5, T6 p6, T7 p7, T8 p8, T9 p9, T10 p10, T11 p11) { } }
        /// <summary>
        /// Five-slot holder for apv's Guid, string, string, Guid, string sequence.
        /// </summary>
        private sealed class bh<T1, T2, T3, T4, T5> { public bh(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) { } }
        /// <summary>
        /// Five-slot holder for apw, with the same shape as bh.
        /// </summary>
        private sealed class bi<T1, T2, T3, T4, T5> { public bi(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) { } }
        /// <summary>
        /// Two-slot holder for apx, with the same arity as bf.
        /// </summary>
        private sealed class k<T1, T2> { public k(T1 p1, T2 p2) { } }
        /// <summary>
        /// Five-slot holder for apy, whose first argument is the identity Guid model.
        /// </summary>
        private sealed class bj<T1, T2, T3, T4, T5> { public bj(T1 p1, T2 p2, T3 p3, T4 p4, T5 p5) { } }
    }
}
