/*
 * Exercises value roles built by DebuggeeValueServices over live objects: field, property and
 * method lookups through base types, errors on missing or ambiguous members, array enumeration
 * from non-zero lower bounds, and raw blob reads. The nested classes form a three-level hierarchy
 * whose paired members make ambiguous matches possible. References returned by the roles are
 * unwrapped with Read, and arguments are wrapped with Value.
 */
using System;
using System.Linq;
using Debuggee;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.MetadataLite.API;
using Xunit;

namespace Mono.Debugging.Tests
{
    public class ValueRoleTests
    {
        /// <summary>
        /// Animal's members are found from a Dog only when a lookup is told to search base types.
        /// </summary>
        private class Animal
        {
            protected int Legs = 4;
            public string Name { get; set; } = "rex";
            public int Add(int a, int b) => a + b;
            public T Echo<T>(T value) => value;
        }

        /// <summary>
        /// Members come in pairs (Breed and Owner, Sound and Mood, Bark and Bite) so that a lookup
        /// matching both of a pair can be shown to fail.
        /// </summary>
        private class Dog : Animal
        {
            public string Breed = "collie";
            public string Owner = "ann";
            public string Sound => "woof";
            public string Mood => "glad";
            public int Bark() => 1;
            public int Bite() => 2;
        }

        /// <summary>
        /// Puppy declares nothing, so each property it exposes comes from Dog or Animal.
        /// </summary>
        private class Puppy : Dog
        {
        }

        private struct Triple
        {
            /// <summary>
            /// The three ints lie in order, so a blob read of two ints yields X then Y.
            /// </summary>
            public int X, Y, Z;
        }

        private readonly DebuggeeValueServices myServices = new DebuggeeValueServices();

        private static object Read(IValueReference reference) => DebuggeeValueReference.Read(reference);

        private static DebuggeeValueReference Value(object value) => new DebuggeeValueReference(() => value);

        [Fact]
        public void ObjectLookupsGoThroughBaseTypes()
        {
            var dog = myServices.ObjectRole(new Dog());

            // With the true flag, base types are searched; without it, the protected Legs declared
            // on Animal is not found and null comes back.
            Assert.Equal(4, Read(dog.GetInstanceFieldReference("Legs", true)));
            Assert.Null(dog.GetInstanceFieldReference("Legs"));
            // Of the two names, only Breed exists, so it is the one returned, and the missing Tail
            // is ignored.
            Assert.Equal("collie", Read(dog.GetInstanceFieldReference(new[] { "Breed", "Tail" })));
            Assert.Equal("rex", Read(dog.GetInstancePropertyReference("Name", true)));
            Assert.Null(dog.GetInstancePropertyReference("Name"));
            // Dog's Sound comes before Animal's Name, which shows that the derived type's
            // properties are listed first.
            Assert.Equal(new object[] { "woof", "rex" },
                myServices.ObjectRole(new Puppy()).GetInstancePropertyReferences(p => p.Name != "Mood", true).Select(Read));
            Assert.Equal(5, Read(dog.GetInstanceMethodInvocationReference(m => m.Name == "Add", Value(2), Value(3))));
            // The generic Echo is given string as its type argument before it is invoked.
            Assert.Equal("hi", Read(dog.GetInstanceMethodInvocationReference(m => m.Name == "Echo",
                new IMetadataTypeLite[] { new ReflectionType(typeof(string)) }, Value("hi"))));
            Assert.Equal(new ReflectionType(typeof(Animal)), dog.FindRoleByHierarchy(new ReflectionType(typeof(Animal))).Type);

            var triple = myServices.ObjectRole(new Triple { X = 7, Y = 8, Z = 9 });
            Assert.Equal(new object[] { 7, 8 }, triple.ReadValueAsArrayBlob(typeof(int), 2, null).Select(Read));
        }

        [Fact]
        public void ObjectLookupsFailOnMissingOrAmbiguousMembers()
        {
            var dog = myServices.ObjectRole(new Dog());

            Assert.Contains("Tail", Assert.Throws<InvalidOperationException>(() => dog.GetInstanceFieldReferenceOrThrow("Tail")).Message);
            Assert.Contains("Tail", Assert.Throws<InvalidOperationException>(() => dog.GetInstanceFieldReferenceOrThrow(new[] { "Tail" })).Message);
            // Both names exist on Dog, so picking one would be ambiguous and the lookup throws.
            Assert.Throws<InvalidOperationException>(() => dog.GetInstanceFieldReference(new[] { "Breed", "Owner" }));
            Assert.Throws<InvalidOperationException>(() => dog.GetInstancePropertyReference(new[] { "Sound", "Mood" }));

            // Both Bark and Bite match the predicate.
            Assert.Throws<InvalidOperationException>(() => dog.GetInstanceMethodInvocationReference(m => m.Name.StartsWith("B")));
            Assert.Throws<InvalidOperationException>(() => dog.GetInstanceMethodInvocationReference(m => m.Name == "Wag"));
            // Unlike the call above, a missing method yields null here instead of an exception.
            Assert.Null(dog.GetInstanceMethodInvocationReferenceSafeIfNotFound(m => m.Name == "Wag"));

            // String is not in Dog's type hierarchy.
            Assert.Throws<ArgumentException>(() => dog.FindRoleByHierarchy(new ReflectionType(typeof(string))));
            // Asks for more bytes than Triple's three ints hold.
            Assert.Throws<ArgumentOutOfRangeException>(() => myServices.ObjectRole(new Triple()).ReadValueAsArrayBlob(typeof(decimal), 1, null));
        }

        [Fact]
        public void ArrayChildrenAreEnumeratedInRowMajorOrderFromTheLowerBounds()
        {
            // Row bounds are 1 to 2 and column bounds are 10 to 12.
            var grid = Array.CreateInstance(typeof(string), new[] { 2, 3 }, new[] { 1, 10 });
            for (var row = 1; row <= 2; row++)
                for (var column = 10; column <= 12; column++)
                    grid.SetValue($"{row},{column}", row, column);
            var role = myServices.ArrayRole(grid);

            var children = role.GetChildReferences().Cast<IArrayElementValueReference<object>>().ToList();
            Assert.Equal(new[] { "1,10", "1,11", "1,12", "2,10", "2,11", "2,12" }, children.Select(child => role.GetElement(child.Indices)));
            // In row-major order, flat index 4 is 1 * 3 + 1, which is the second row and second
            // column, giving indices (2, 11).
            Assert.Equal(role.GetElementReference(2, 11).Indices, role.GetElementReference(4).Indices);
            Assert.False(role.IsEmpty());
            Assert.True(myServices.ArrayRole(new string[0]).IsEmpty());
            Assert.Equal(new ReflectionType(typeof(Array)), role.ToObject().Type);

            var letters = new string[3];
            // The values are written through to the live letters array.
            myServices.ArrayRole(letters).SetValues(new object[] { "a", "b", "c" });
            Assert.Equal(new[] { "a", "b", "c" }, letters);
        }
    }
}
