// The project's replacement of the SmartFoxServer 2X client library (own code, not the real library):
// the user and room the client knows about.
namespace Sfs2X.Entities
{
    public class User
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public User() { }
        public User(int id, string name) { Id = id; Name = name; }
        public override string ToString() => "User(" + Id + ", " + Name + ")";
    }

    public class Room
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Room() { }
        public Room(int id, string name) { Id = id; Name = name; }
        public override string ToString() => "Room(" + Id + ", " + Name + ")";
    }
}
