<?xml version="1.0" encoding="utf-8"?>
<!-- Turns a page's settings XML into the page configuration of the query: the settings as they are, with the cube named on the root (parameter Cube). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" omit-xml-declaration="yes" />
  <xsl:param name="Cube" />
  <xsl:template match="/*">
    <xsl:copy>
      <xsl:apply-templates select="@*" />
      <xsl:attribute name="Cube"><xsl:value-of select="$Cube" /></xsl:attribute>
      <xsl:apply-templates select="node()" />
    </xsl:copy>
  </xsl:template>
  <xsl:template match="@*|node()">
    <xsl:copy><xsl:apply-templates select="@*|node()" /></xsl:copy>
  </xsl:template>
</xsl:stylesheet>
