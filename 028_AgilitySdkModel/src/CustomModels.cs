#pragma warning disable CS1591, CS0507, CS1998, CS8981, CA1416

#pragma warning restore CS1591, CS0507, CS1998, CS8981, CA1416
